using System.Collections;

namespace Elmevia.PinPad {
    /// <summary>
    /// Terminal model whose setup runs the shared secure routine under the model identifier
    /// "NURIT293Segura".
    /// </summary>
    public class Nurit293Segura : PinPadVerifoneSegura {
        public override void inicializarDispositivo(Hashtable config) {
            this.inicializarDispositivo("NURIT293Segura", config);
        }
    }

    /// <summary>
    /// Same pattern; only the model identifier passed to the shared setup differs.
    /// </summary>
    public class SC5000Segura : PinPadVerifoneSegura {
        public override void inicializarDispositivo(Hashtable config) {
            this.inicializarDispositivo("SC5000Segura", config);
        }
    }
}
