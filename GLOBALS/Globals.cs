using System.Windows.Forms;

using APP_LIB;

namespace GLOBALS
{
    /// <summary>
    /// What every form of the program shares: the configuration folder, its INI file and the
    /// journal in its Logs folder. Assignable, so a caller can point them elsewhere.
    /// </summary>
    public static class Globals
    {
        public static string     Directory  = AppInfo.GetConfigDirectory();
        public static ConfigFile ConfigFile = new ConfigFile($"{Directory}\\{Application.ProductName}.ini");
        public static Journal    Journal    = new Journal($"{Directory}\\Logs");
    }
}
