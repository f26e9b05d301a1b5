/*
 * Base for pinpad models that drive the device over a serial port, one text line per command and
 * one per answer. enviarComando throws until abrirPuerto has opened the configured port.
 * liberarDispositivo closes it, can run repeatedly or with no port open, and afterwards commands
 * throw again.
 */
using System.Collections;
using System.IO.Ports;
using System.Linq;

namespace Elmevia.PinPad
{
    public abstract partial class PinPadGenerica
    {
        protected readonly string idioma;
        private SerialPort puerto;

        protected PinPadGenerica(string idioma)
        {
            this.idioma = idioma;
        }

        protected void abrirPuerto(Hashtable config)
        {
            string nombre = config["puerto"] as string;
            if (string.IsNullOrEmpty(nombre))
            {
                throw new ElmeviaException("Falta el puerto del dispositivo");
            }
            // A silent device ends in a TimeoutException instead of a hang.
            SerialPort nuevo = new SerialPort(nombre) { ReadTimeout = 30000 };
            nuevo.Open();
            // Set only once Open has succeeded, so a port that fails to open never receives
            // commands.
            puerto = nuevo;
        }

        public void liberarDispositivo()
        {
            puerto?.Close();
            puerto = null;
        }

        /// <summary>
        /// Writes the line "COMANDO|clave=valor|..." and reads one back: "00|clave=valor|..." fills
        /// parametrosSalida, any other "CODIGO|mensaje" throws its message.
        /// </summary>
        protected void enviarComando(string comando, Hashtable parametrosEntrada, Hashtable parametrosSalida)
        {
            if (puerto == null)
            {
                throw new ElmeviaException("Dispositivo no inicializado");
            }
            // For comando "LEER" and {monto=150.00} the line is "LEER|monto=150.00"; several
            // entries follow the Hashtable's order.
            puerto.WriteLine(comando + string.Concat(parametrosEntrada.Cast<DictionaryEntry>().Select(e => "|" + e.Key + "=" + e.Value)));
            string[] campos = puerto.ReadLine().Split('|');
            if (campos[0] != "00")
            {
                // "99|Sin llave maestra" throws "Sin llave maestra"; a line without '|' throws the
                // whole line.
                throw new ElmeviaException(campos.Length > 1 ? campos[1] : campos[0]);
            }
            foreach (string campo in campos.Skip(1))
            {
                // Splitting at the first '=' lets a value contain '='; a field with none makes
                // Substring throw ArgumentOutOfRangeException.
                int igual = campo.IndexOf('=');
                parametrosSalida[campo.Substring(0, igual)] = campo.Substring(igual + 1);
            }
        }
    }
}
