/*
 * Each PIN pad and connector operation gets two public names, and the English-named methods
 * forward their arguments unchanged to the Spanish-named ones. PinPad and PinPadSegura declare
 * both name sets. PinPadGenerica implements the English PinPad members by forwarding to its
 * abstract Spanish ones, and PinPadVerifoneSegura does the same for the secure operations.
 * Vx810Segura and Vx820Segura set up the device by passing a fixed model identifier along with the
 * caller's configuration. Every method except versiondll returns void, so results reach the caller
 * through the Hashtable it passes in.
 */
using Elmevia;
using System.Collections;

namespace BriroLor
{
    public class PinPadSeguroDllEntry
    {
    }
}

namespace Elmevia
{
    public partial class API
    {
        /// <summary>
        /// The same Hashtable object is handed on, so any entries obtenerVersion adds are visible
        /// in the caller's table.
        /// </summary>
        public static void getVersion(Hashtable outputParameters)
        {
            obtenerVersion(outputParameters);
        }
    }

    public partial class ConectorElmevia
    {
        /// <summary>
        /// Both tables pass through as the same objects; nothing is validated or copied here.
        /// </summary>
        public static void sendTransaction(Hashtable inputParameters, Hashtable outputParameters)
        {
            enviarTransaccion(inputParameters, outputParameters);
        }
    }

    internal class NET
    {
    }
}

namespace Elmevia.PinPad
{
    /// <summary>
    /// Every operation appears twice with the same parameters, once under a Spanish name and once
    /// under an English one, so an implementer must provide all sixteen members.
    /// </summary>
    public interface PinPad
    {
        void inicializarDispositivo(Hashtable config);
        void liberarDispositivo();
        void desplegarTexto(string texto);
        void iniciarTransaccion();
        void procesarTransaccion(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        void leerTarjeta(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        void notificarResultado(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        void terminarTransaccion();

        void prepareDevice(Hashtable config);
        void releaseDevice();
        void displayText(string texto);
        void startTransaction();
        void processTransaction(Hashtable inputParameters, Hashtable outputParameters);
        void readCard(Hashtable inputParameters, Hashtable outputParameters);
        void notifyResult(Hashtable inputParameters, Hashtable outputParameters);
        void endTransaction();
    }

    public abstract partial class PinPadGenerica : PinPad
    {
        /// <summary>
        /// The Spanish operations stay abstract for each device class. The English members below
        /// are written once here by forwarding to them, so overriding a Spanish method changes both
        /// entry points.
        /// </summary>
        public abstract void inicializarDispositivo(Hashtable config);
        public abstract void desplegarTexto(string texto);
        public abstract void iniciarTransaccion();
        public abstract void procesarTransaccion(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        public abstract void leerTarjeta(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        public abstract void notificarResultado(Hashtable parametrosEntrada, Hashtable parametrosSalida);
        public abstract void terminarTransaccion();

        /// <summary>
        /// These members are virtual, so a subclass that overrides one without calling base stops
        /// reaching the Spanish method through that name.
        /// </summary>
        public virtual void prepareDevice(Hashtable config)
        {
            inicializarDispositivo(config);
        }

        public virtual void releaseDevice()
        {
            liberarDispositivo();
        }

        public virtual void displayText(string texto)
        {
            desplegarTexto(texto);
        }

        public virtual void startTransaction()
        {
            iniciarTransaccion();
        }

        public virtual void processTransaction(Hashtable inputParameters, Hashtable outputParameters)
        {
            procesarTransaccion(inputParameters, outputParameters);
        }

        public virtual void readCard(Hashtable inputParameters, Hashtable outputParameters)
        {
            leerTarjeta(inputParameters, outputParameters);
        }

        public virtual void notifyResult(Hashtable inputParameters, Hashtable outputParameters)
        {
            notificarResultado(inputParameters, outputParameters);
        }

        public virtual void endTransaction()
        {
            terminarTransaccion();
        }
    }

    /// <summary>
    /// The secure-device operations also mostly come in name pairs. The two exception-bin
    /// operations have only Spanish names here, and versiondll has a single name.
    /// </summary>
    public unsafe interface PinPadSegura
    {
        void obtenerInformacion(Hashtable parametrosSalida);

        void obtenerSelector(Hashtable parametrosSalida);

        void cargarLlaveMaestra(Hashtable parametrosEntrada);

        void cancelarCargaLlave(Hashtable parametrosEntrada);

        void actualizarLlaveMaestra(Hashtable parametrosEntrada);

        void cargarBinesExcepcion(Hashtable parametrosEntrada);

        void actualizarBinesExcepcion(Hashtable parametrosEntrada);

        void getInformation(Hashtable outputParameters);

        void getSelector(Hashtable outputParameters);

        void loadMasterKey(Hashtable inputParameters);

        void cancelLoadKey(Hashtable inputParameters);

        void updateMasterKey(Hashtable inputParameters);

        /// <summary>
        /// Takes and returns raw NativeBuffer pointers, which is why the interface is declared
        /// unsafe.
        /// </summary>
        std.NativeBuffer* versiondll(std.NativeBuffer* resultado);
    }

    public abstract class PinPadVerifone : PinPadGenerica
    {
        /// <summary>
        /// Passes the language string straight to the PinPadGenerica constructor and adds nothing
        /// else.
        /// </summary>
        protected PinPadVerifone(string idioma) : base(idioma)
        {
        }
    }

    public abstract partial class PinPadVerifoneSegura : PinPadVerifone, PinPadSegura
    {
        /// <summary>
        /// Each English member forwards its table to the matching Spanish PinPadSegura operation.
        /// </summary>
        public virtual void getInformation(Hashtable outputParameters)
        {
            obtenerInformacion(outputParameters);
        }

        public virtual void getSelector(Hashtable outputParameters)
        {
            obtenerSelector(outputParameters);
        }

        public virtual void loadMasterKey(Hashtable inputParameters)
        {
            cargarLlaveMaestra(inputParameters);
        }

        public virtual void cancelLoadKey(Hashtable inputParameters)
        {
            cancelarCargaLlave(inputParameters);
        }

        public virtual void updateMasterKey(Hashtable inputParameters)
        {
            actualizarLlaveMaestra(inputParameters);
        }

        /// <summary>
        /// loadExceptionBins and updateExceptionBins are extra public methods, not PinPadSegura
        /// members, so callers can reach them only through this class or its subclasses.
        /// </summary>
        public virtual void loadExceptionBins(Hashtable inputParameters)
        {
            cargarBinesExcepcion(inputParameters);
        }

        public virtual void updateExceptionBins(Hashtable inputParameters)
        {
            actualizarBinesExcepcion(inputParameters);
        }
    }

    public partial class Vx810Segura : PinPadVerifoneSegura
    {
        /// <summary>
        /// Selects the model by passing the fixed identifier "VX810Segura", with the caller's
        /// config unchanged, to a two-argument overload.
        /// </summary>
        public override void inicializarDispositivo(Hashtable config)
        {
            inicializarDispositivo("VX810Segura", config);
        }
    }

    public partial class Vx820Segura : PinPadVerifoneSegura
    {
        /// <summary>
        /// Differs from Vx810Segura only in the identifier string it passes.
        /// </summary>
        public override void inicializarDispositivo(Hashtable config)
        {
            inicializarDispositivo("VX820Segura", config);
        }
    }
}
