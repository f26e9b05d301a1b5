// The stand-ins' entry: "servicio URL" runs the payment service's, "pinpad PANTALLA TARJETA" the pinpad's.
if (args[0] == "servicio")
    Servicio.Ejecutar(args[1]);
else
    PinPad.Ejecutar(args[1], args[2]);
