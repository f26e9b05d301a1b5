// A sale as a point-of-sale program runs it, on the pinpad at PINPAD_PUERTO and the service at ELMEVIA_URL.
using System;
using System.Collections;
using Elmevia;
using Elmevia.PinPad;

// Appends each entry as " clave=valor" to the step's label and prints one line; fields follow the
// Hashtable's order.
static void Mostrar(string paso, Hashtable tabla)
{
    foreach (DictionaryEntry entrada in tabla)
        paso += $" {entrada.Key}={entrada.Value}";
    Console.WriteLine(paso);
}

Hashtable version = new Hashtable(), informacion = new Hashtable(), tarjeta = new Hashtable(),
    proceso = new Hashtable(), respuesta = new Hashtable(), resultado = new Hashtable();
API.getVersion(version);
Mostrar("getVersion:", version);
Vx820Segura pad = new Vx820Segura();
pad.prepareDevice(new Hashtable { ["puerto"] = Environment.GetEnvironmentVariable("PINPAD_PUERTO") });
pad.getInformation(informacion);
Mostrar("getInformation:", informacion);
pad.displayText("Bienvenido");
pad.loadMasterKey(new Hashtable { ["llave"] = "0123456789ABCDEF" });
// The transaction is opened before the card is read; the tests show readCard refused once it is
// closed.
pad.startTransaction();
pad.readCard(new Hashtable { ["monto"] = "250.00" }, tarjeta);
Mostrar("readCard:", tarjeta);
pad.processTransaction(new Hashtable { ["monto"] = "250.00" }, proceso);
Mostrar("processTransaction:", proceso);
// The masked card and the cryptogram from the pinpad go to the service with the amount, and its
// whole answer table is then passed to notifyResult.
ConectorElmevia.sendTransaction(new Hashtable { ["url"] = Environment.GetEnvironmentVariable("ELMEVIA_URL"), ["monto"] = "250.00",
    ["tarjeta"] = tarjeta["tarjeta"], ["criptograma"] = proceso["criptograma"] }, respuesta);
Mostrar("sendTransaction:", respuesta);
pad.notifyResult(respuesta, resultado);
Mostrar("notifyResult:", resultado);
pad.endTransaction();
pad.releaseDevice();
Console.WriteLine("releaseDevice");
