/*
 * Drives a secure pin pad by sending each operation to the device as one named command through
 * enviarComando, with an input table and an output table. Commands that return data pass the
 * caller's output table, so results land there; the other commands get a fresh table that is
 * discarded. Setup opens the port from the configuration, then sends INICIALIZAR with a model name
 * chosen by each subclass. versiondll copies the version text from API.getVersion into a native
 * string buffer.
 */
using System.Collections;
using System.Text;

namespace Elmevia.PinPad {
    /// <summary>
    /// Each operation is one command to the device, with the caller's tables.
    /// </summary>
    public abstract partial class PinPadVerifoneSegura {
        /// <summary>
        /// The base constructor receives "es"; this constructor does nothing else.
        /// </summary>
        protected PinPadVerifoneSegura() : base("es") {
        }

        protected void inicializarDispositivo(string modelo, Hashtable config) {
            // The port is opened first, so INICIALIZAR is sent only after abrirPuerto returns.
            this.abrirPuerto(config);
            // The output table is a throwaway, so any data the device returns from initialization
            // does not reach the caller.
            this.enviarComando("INICIALIZAR", new Hashtable { ["modelo"] = modelo, ["idioma"] = this.idioma }, new Hashtable());
        }

        public override void desplegarTexto(string texto) {
            this.enviarComando("TEXTO", new Hashtable { ["texto"] = texto }, new Hashtable());
        }

        public override void iniciarTransaccion() {
            this.enviarComando("INICIAR", new Hashtable(), new Hashtable());
        }

        /// <summary>
        /// The caller's tables pass straight through, so whatever enviarComando writes for LEER
        /// ends up in parametrosSalida.
        /// </summary>
        public override void leerTarjeta(Hashtable parametrosEntrada, Hashtable parametrosSalida) {
            this.enviarComando("LEER", parametrosEntrada, parametrosSalida);
        }

        public override void procesarTransaccion(Hashtable parametrosEntrada, Hashtable parametrosSalida) {
            this.enviarComando("PROCESAR", parametrosEntrada, parametrosSalida);
        }

        public override void notificarResultado(Hashtable parametrosEntrada, Hashtable parametrosSalida) {
            this.enviarComando("NOTIFICAR", parametrosEntrada, parametrosSalida);
        }

        public override void terminarTransaccion() {
            this.enviarComando("TERMINAR", new Hashtable(), new Hashtable());
        }

        /// <summary>
        /// This command takes no input, and its results go only to the caller's table.
        /// </summary>
        public void obtenerInformacion(Hashtable parametrosSalida) {
            this.enviarComando("INFORMACION", new Hashtable(), parametrosSalida);
        }

        public void obtenerSelector(Hashtable parametrosSalida) {
            this.enviarComando("SELECTOR", new Hashtable(), parametrosSalida);
        }

        /// <summary>
        /// Key and bin commands take the caller's input, and their output goes to a discarded
        /// table.
        /// </summary>
        public void cargarLlaveMaestra(Hashtable parametrosEntrada) {
            this.enviarComando("CARGAR_LLAVE", parametrosEntrada, new Hashtable());
        }

        public void cancelarCargaLlave(Hashtable parametrosEntrada) {
            this.enviarComando("CANCELAR_LLAVE", parametrosEntrada, new Hashtable());
        }

        public void actualizarLlaveMaestra(Hashtable parametrosEntrada) {
            this.enviarComando("ACTUALIZAR_LLAVE", parametrosEntrada, new Hashtable());
        }

        public void cargarBinesExcepcion(Hashtable parametrosEntrada) {
            this.enviarComando("CARGAR_BINES", parametrosEntrada, new Hashtable());
        }

        public void actualizarBinesExcepcion(Hashtable parametrosEntrada) {
            this.enviarComando("ACTUALIZAR_BINES", parametrosEntrada, new Hashtable());
        }

        /// <summary>
        /// resultado is the return slot for the native string: it is started empty, as
        /// NativeBuffer.CopyFrom starts one, and gets the text that API.getVersion gives; the caller
        /// frees it with NativeBuffer.Release.
        /// </summary>
        public unsafe std.NativeBuffer* versiondll(std.NativeBuffer* resultado) {
            // Two int fields at byte offsets 16 and 20 are zeroed before TidyString runs, so the
            // slot starts empty as the summary requires.
            byte* raw = (byte*)resultado;
            *(int*)(raw + 16) = 0;
            *(int*)(raw + 20) = 0;
            NativeModule.TidyString(resultado, false, 0u);
            Hashtable version = new Hashtable();
            API.getVersion(version);
            // A missing or non-string "version" entry makes this line throw, and ASCII encoding
            // turns any non-ASCII character into '?'.
            byte[] texto = Encoding.ASCII.GetBytes((string)version["version"]);
            // fixed pins the array so the pointer stays valid during AssignString; the length is
            // passed explicitly, so a three-character version copies 3 bytes.
            fixed (byte* caracteres = texto) {
                NativeModule.AssignString(resultado, caracteres, (uint)texto.Length);
            }
            // The same pointer the caller passed in is returned.
            return resultado;
        }
    }

    public class Nurit293Segura : PinPadVerifoneSegura {
        /// <summary>
        /// Maps the public one-argument setup to the protected overload, which adds this model
        /// name.
        /// </summary>
        public override void inicializarDispositivo(Hashtable config) {
            this.inicializarDispositivo("NURIT293Segura", config);
        }
    }

    public class SC5000Segura : PinPadVerifoneSegura {
        public override void inicializarDispositivo(Hashtable config) {
            this.inicializarDispositivo("SC5000Segura", config);
        }
    }
}
