// Stand-in for the pinpad: answers on standard output each command line that arrives on standard
// input, which socat joins to a pseudo-terminal that the library opens as its serial port.
using System.Security.Cryptography;
using System.Text;

static class PinPad
{
    public static void Ejecutar(string pantalla, string tarjeta)
    {
        string modelo = "", idioma = "", llave = null;
        HashSet<string> bines = new HashSet<string>();
        bool abierta = false;
        string linea;
        while ((linea = Console.ReadLine()) != null)
        {
            string[] campos = linea.Split('|');
            Dictionary<string, string> p = campos.Skip(1).Select(c => c.Split('=', 2)).ToDictionary(c => c[0], c => c[1]);
            string Valor(string clave) => p.GetValueOrDefault(clave, "");
            string respuesta = "00";
            switch (campos[0])
            {
                case "INICIALIZAR": modelo = Valor("modelo"); idioma = Valor("idioma"); break;
                case "INFORMACION": respuesta = $"00|modelo={modelo}|idioma={idioma}"; break;
                case "TEXTO": File.WriteAllText(pantalla, Valor("texto")); break;
                case "INICIAR": abierta = true; break;
                case "TERMINAR": abierta = false; break;
                case "LEER":
                    respuesta = !abierta ? "99|Sin transaccion abierta" : llave == null ? "99|Sin llave maestra"
                        : $"00|tarjeta={tarjeta[..6]}{new string('*', tarjeta.Length - 10)}{tarjeta[^4..]}|excepcion={(bines.Contains(tarjeta[..6]) ? 1 : 0)}";
                    break;
                case "PROCESAR":
                    respuesta = !abierta ? "99|Sin transaccion abierta"
                        : "00|criptograma=" + Convert.ToHexString(HMACSHA256.HashData(Encoding.UTF8.GetBytes(llave ?? ""), Encoding.UTF8.GetBytes(tarjeta + Valor("monto"))))[..16];
                    break;
                case "NOTIFICAR": respuesta = "00|resultado=" + (Valor("respuesta") == "00" ? "APROBADA" : "DECLINADA"); break;
                case "CARGAR_LLAVE": llave = Valor("llave"); break;
                case "CANCELAR_LLAVE": llave = null; break;
                case "ACTUALIZAR_LLAVE":
                    if (llave == null) respuesta = "99|Sin llave maestra"; else llave = Valor("llave");
                    break;
                case "SELECTOR": respuesta = "00|selector=" + (llave == null ? "" : Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(llave)))[..6]); break;
                case "CARGAR_BINES": bines = new HashSet<string>(Valor("bines").Split(',')); break;
                case "ACTUALIZAR_BINES": bines.UnionWith(Valor("bines").Split(',')); break;
                default: respuesta = "99|Comando desconocido"; break;
            }
            Console.WriteLine(respuesta);
        }
    }
}
