/*
 * Stores the assembly's version string under "version" in the caller's output table.
 */
using System.Collections;

namespace Elmevia
{
    public partial class API
    {
        private static void obtenerVersion(Hashtable parametrosSalida)
        {
            parametrosSalida["version"] = typeof(API).Assembly.GetName().Version.ToString();
        }
    }
}
