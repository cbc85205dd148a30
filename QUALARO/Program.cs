using System;
using System.Windows.Forms;

namespace QUALARO;

/// <summary>
/// Entry point; the form gets the raw arguments, and its Load event starts monitoring.
/// </summary>
internal static class Program {
    /// <summary>
    ///     The main entry point for the application.
    /// </summary>
    [STAThread]
    private static void Main(string[] theArgs) {
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        Application.Run(new QUALARO_Form(theArgs));
    }
}
