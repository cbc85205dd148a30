/*
 * Keeps a set of executables running: paths read from the config file are checked on each tick of
 * a UI timer, and any whose process name has no running instance is started again. The constructor
 * handles the command line and builds the controls. The Load event then reads the paths and the
 * poll interval, adds the Tools menu items, applies /MIN, sets the crash log path and starts the
 * timer, in that order. The menu handlers open log files in an editor, blank the stored paths, or
 * add a path under [Processes] and reload the list. m_Paths is the state the timer reads, and load
 * and clear replace it with a new list.
 */
#region Using directives

using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using STD_APP;
using GLOBALS;
using CONV_LIB;
using System.Text.RegularExpressions;

#endregion

namespace QUALARO;

public partial class QUALARO_Form : StdApp {
    #region Constants

    /// <summary>
    /// Passed as the expiry argument of the restart journal entry, where the other journal writes
    /// in this form pass 9999.
    /// </summary>
    private const int C_Default_Expire = -1;
    /// <summary>
    /// Assigned in InitializeApplication. The polling timer is a Windows Forms timer whose ticks
    /// run on the UI thread, so the display updates made during a tick come from the thread that
    /// owns the controls.
    /// </summary>
    private const bool C_CheckForIllegalCrossThreadCalls = true;
    /// <summary>
    /// Add_Path writes here, and ConfigLoad_Processes reads this section first, using [Function]
    /// only when this one has no Path keys.
    /// </summary>
    private const string C_Section_Processes = "Processes";
    /// <summary>
    /// Key under [Options] whose value is either a short editor name or a path containing ".exe";
    /// Select_And_Edit_Log_File resolves it.
    /// </summary>
    private const string C_Editor = "Editor";
    private const string c_Editor_Notepad = "notepad.exe";
    private const string c_Editor_Wordpad = "wordpad.exe";
    /// <summary>
    /// These four fixed install paths are used only when the Editor setting names them. If the file
    /// is not there, Process.Start throws, and the log viewer falls back to Notepad and returns 1.
    /// </summary>
    private const string c_Editor_Sublime = @"C:\Apps\Sublime\sublime_text.exe";
    private const string c_Editor_NotePadPlus = @"C:\Apps\NotePad++\notepad++.exe";
    private const string c_Editor_TextPad = @"C:\Apps\TextPad\TXTPAD32.EXE";
    private const string c_Editor_PFE = @"C:\Apps\PFE32\PFE32.EXE";
    private const string c_Editor_Default = c_Editor_Notepad;
    /// <summary>
    /// Key under [Timing] giving the poll interval in milliseconds.
    /// </summary>
    private const string C_Parm_Polling_MSDMT = "Polling.MSDMT";
    private const string C_Parm_Path_MSDMT = "Path.MSDMT";
    private const string C_Parm_ID = "ID";
    public const string C_DefaultEditor = "notepad.exe";
    /// <summary>
    /// Created in the journal's directory; restart entries are written to this file rather than to
    /// the main journal.
    /// </summary>
    private const string C_Alternate_Journal_Filename = "Crash Log.txt";

    #endregion

    /// <summary>
    /// Holds only paths that existed when the list was last loaded, with no repeats. The timer
    /// reads it on every tick, and Add_Path uses it for its duplicate check.
    /// </summary>
    public ArrayList m_Paths;
    /// <summary>
    /// This first instance is replaced in Start_Timers before any timer is enabled, so only the
    /// later instance ever ticks.
    /// </summary>
    private Timer m_Timer_Polling = new();
    private string m_Alternate_Journal_Fullpath = "";
    /// <summary>
    /// Must hold its final value before Start_Timers runs: the interval is copied into the timer
    /// once, and later changes have no effect until a restart.
    /// </summary>
    public int m_Polling_MSDMT = 500; // check for crashed MSDMT processes every x milliseconds

    /// <summary>
    /// Arguments are handled before InitializeComponent; InitializeApplication runs after the
    /// controls exist but before the Load event.
    /// </summary>
    public QUALARO_Form(string[] theArgs) {
        Process_Command_Line(theArgs);
        InitializeComponent();
        InitializeApplication();
    }

    /// <summary>
    /// Forwards the arguments to the StdApp implementation; Process_Command_Line_Arguments later
    /// reads m_Command_Line_Args.
    /// </summary>
    private void Process_Command_Line(string[] theArgs) {
        base.Process_Command_Line(theArgs);
    }

    /// <summary>
    /// Runs from the constructor, so the startup header is journaled before any path report from
    /// the Load event.
    /// </summary>
    private void InitializeApplication() {
        Globals.Journal.WriteHeader("STARTUP", 9999);
        CheckForIllegalCrossThreadCalls = C_CheckForIllegalCrossThreadCalls;
        InitializeData();
        ValidateData();
    }

    private bool InitializeData() {
        var flag = true;
        return flag;
    }

    private bool ValidateData() {
        var flag = true;
        return flag;
    }

    /// <summary>
    /// Order matters here. The display is cleared before ConfigLoad_Local appends its path report.
    /// The timing value is read before Startup_System copies it into the timer. The crash log path
    /// is set before the first tick can restart anything.
    /// </summary>
    private bool InitializeForm() {
        const string functionName = "Load Form";
        var statusMessage = "";
        var statusError = "";
        var flag = true;

        DisplayFunction(functionName);

        T_Display.Text = "";
        ConfigLoad_Local();
        Install_Menus();
        Process_Command_Line_Arguments();
        // Control Program isnt running, use a Crash Log instead
        m_Alternate_Journal_Fullpath = $"{Globals.Journal.Directory}\\{C_Alternate_Journal_Filename}";
        Startup_System();

        DisplayStatusError(statusMessage, statusError);
        return flag;
    }

    /// <summary>
    /// The separator goes first so that the three items below it appear as a group after any items
    /// already in the inherited Tools menu.
    /// </summary>
    private void Install_Menus() {
        Install_Menu_Separator();
        Install_Menu_View_Log();
        Install_Menu_Clear_Paths();
        Install_Menu_Add_Path();
    }

    /// <summary>
    /// Only shows its function name and an empty status.
    /// </summary>
    private void Set_ID(object sender, EventArgs e) {
        const string functionName = "Set ID";
        var statusMessage = "";
        var statusError = "";

        DisplayFunction(functionName);
        DisplayStatusError(statusMessage, statusError);
    }

    // MENU > Tools - Install Menu Option View Log
    private void Install_Menu_View_Log() {
        var menuItem = new ToolStripMenuItem();

        menuItem.Text = "View Logs";
        menuItem.ToolTipText = menuItem.Text;
        menuItem.Click += View_Logs;

        MI_MainMenu_Tools.DropDownItems.Add(menuItem);
    }

    // MENU > Tools - View Log Handler
    private void View_Logs(object sender, EventArgs e) {
        const string functionName = "View Logs";
        var statusMessage = "";
        var statusError = "";

        DisplayFunction(functionName);

        // Log files are looked for in a Logs folder under the program's global directory.
        var theDirectory = $"{Globals.Directory}\\Logs";

        // Return codes: 0 means opened in the configured editor, 1 means Notepad was used after
        // the editor failed to start, and 2 means no file was chosen.
        var res = Select_And_Edit_Log_File(theDirectory);
        switch (res) {
            case 0: // OK
                statusMessage = "";
                statusError = "";
                break;
            case 1:
                statusMessage = "Using Default Editor";
                break;
            case 2:
                statusMessage = "View Log Cancelled";
                break;
        }

        DisplayStatusError(statusMessage, statusError);
    }

    /// <summary>
    /// Resolves the editor, then shows a file picker and opens the chosen file. An empty theEditor
    /// means the Options/Editor config value is used. A value containing ".exe" is kept as it
    /// stands; any other value is upper-cased and mapped to a known editor, with Notepad for
    /// unknown names. For example, "Sublime" becomes the Sublime path, "vim" becomes notepad.exe,
    /// and "D:\Tools\ed.EXE" is used unchanged.
    /// </summary>
    public int Select_And_Edit_Log_File(string theDirectory, string theEditor = "") {
        var retVal = 0;
        string editorProgram;
        var pattern = @"\.exe";
        // If the Editor key is absent, editorProgram takes whatever GetParameter returns, and
        // Regex.IsMatch and ToUpper below need a non-null string.
        if ("" == theEditor) editorProgram = Globals.ConfigFile.GetParameter("Options", C_Editor);
        else editorProgram = theEditor;

        // The pattern is not anchored, so ".exe" anywhere in the value counts, with any case.
        var match = Regex.IsMatch(editorProgram, pattern, RegexOptions.IgnoreCase);
        // if its found in Config file with .exe at the end, dont
        // mess with it
        if (match) {
        }
        else {
            editorProgram = editorProgram.ToUpper();
            // Matching is exact after upper-casing. For example, "notepad++" does not equal
            // "NOTEPAD+", so it falls to the default and opens Notepad.
            switch (editorProgram) {
                case "NOTEPAD":
                    editorProgram = c_Editor_Notepad;
                    break;
                case "WORDPAD":
                    editorProgram = c_Editor_Wordpad;
                    break;
                case "SUBLIME":
                    editorProgram = c_Editor_Sublime;
                    break;
                case "NOTEPAD+":
                    editorProgram = c_Editor_NotePadPlus;
                    break;
                case "TEXTPAD":
                    editorProgram = c_Editor_TextPad;
                    break;
                case "PFE":
                    editorProgram = c_Editor_PFE;
                    break;
                default:
                    editorProgram = c_Editor_Notepad;
                    break;
            }
        }

        // if we did not find it, use notepad.exe
        Globals.ConfigFile.Buffer_Dirty();
        // With CheckFileExists, OK is accepted only for an existing file. RestoreDirectory puts
        // the process's current directory back after the dialog closes.
        var fileDialog = new OpenFileDialog();
        fileDialog.AddExtension = false;
        fileDialog.CheckFileExists = true;
        fileDialog.CheckPathExists = true;
        fileDialog.Filter = "Log Files|*.*";
        fileDialog.InitialDirectory = theDirectory;
        fileDialog.RestoreDirectory = true;
        fileDialog.Title = "Select Log File to View";
        fileDialog.ValidateNames = true;

        // Cancel and any other result leave Filename empty; File.Exists("") is false, so the
        // method returns 2.
        var result = fileDialog.ShowDialog();
        string Filename;
        switch (result) {
            case DialogResult.OK:
                Filename = fileDialog.FileName;
                break;
            case DialogResult.Cancel:
            default:
                Filename = "";
                break;
        }

        if (File.Exists(Filename) == true) {
            // Quoted so that a path with spaces reaches the editor as a single argument.
            Filename = $"\"{Filename}\"";
            try {
                // Disposing releases only the Process handle; the editor keeps running. The null
                // check covers a Start that returns no Process object.
                Process.Start(editorProgram, Filename)?.Dispose();
                retVal = 0;
            }
            catch {
                // Any failure of the configured editor leads here. This second Start has no catch,
                // so if Notepad also fails the exception reaches View_Logs.
                Process.Start(c_Editor_Notepad, Filename)?.Dispose();
                retVal = 1;
            }
        }
        else {
            retVal = 2;
        }

        return retVal;
    }

    // MENU > Tools - Install Menu Option Clear Paths
    private void Install_Menu_Clear_Paths() {
        // add the item to the menu
        var menuItem = new ToolStripMenuItem();

        menuItem.Text = "Clear MSDMT Paths";
        menuItem.ToolTipText = menuItem.Text;
        menuItem.Click += Clear_Paths;

        MI_MainMenu_Tools.DropDownItems.Add(menuItem);
    }

    // MENU > Tools - Clear Paths Handler
    private void Clear_Paths(object sender, EventArgs e) {
        // Both config sections are edited because ConfigLoad_Processes may have read either one.
        // Emptying m_Paths takes effect at once: the next tick checks nothing until Add_Path or a
        // restart loads paths again.
        const string functionName = "Clear MSDMT Paths";
        var statusMessage = "";
        var statusError = "";

        DisplayFunction(functionName);
        m_Paths = new ArrayList();
        // clear the list of processes
        var allKeysFunction = Globals.ConfigFile.GetKeys("Function", @"Path\S+");
        // Keys in [Processes], where Add_Path writes, are blanked too, so ConfigLoad_Processes
        // finds no path there on the next load.
        foreach (string key in allKeysFunction) Globals.ConfigFile.SetParameter("Function", key, "");
        var allKeysProcesses = Globals.ConfigFile.GetKeys(C_Section_Processes, @"Path\S+");
        foreach (string key in allKeysProcesses) Globals.ConfigFile.SetParameter(C_Section_Processes, key, "");

        m_Paths = new ArrayList();
        DisplayStatusError(statusMessage, statusError);
    }

    // MENU > Tools - Install Menu Option Add Path
    private void Install_Menu_Add_Path() {
        // add the item to the menu
        var add_Path = new ToolStripMenuItem();

        add_Path.Text = "Add MSDMT Path";
        add_Path.ToolTipText = add_Path.Text;
        add_Path.Click += Add_Path;

        MI_MainMenu_Tools.DropDownItems.Add(add_Path);
    }

    // MENU > Tools - Add Path Handler
    private void Add_Path(object sender, EventArgs e) {
        // The duplicate test compares against m_Paths, which holds only paths that existed at the
        // last load and uses case-sensitive string equality. So "C:\A\x.exe" and "c:\a\X.EXE" are
        // both accepted, and a configured path whose file was missing at load is not treated as a
        // duplicate.
        const string functionName = "Add MSDMT Path";
        var statusMessage = "";
        var statusError = "";
        DisplayFunction(functionName);

        Globals.ConfigFile.Buffer_Dirty();
        // open file dialog
        var fileDialog = new OpenFileDialog();
        fileDialog.AddExtension = false;
        fileDialog.CheckFileExists = true;
        fileDialog.CheckPathExists = true;
        // Only .exe files can be picked, and CheckFileExists requires the file to exist when OK is
        // pressed.
        fileDialog.Filter = "MSDMT Executable|*.exe";
        fileDialog.RestoreDirectory = true;
        fileDialog.Title = "Select MSDMT Executable Path";
        fileDialog.ValidateNames = true;

        var result = fileDialog.ShowDialog();
        string Filename;
        var executableName = "";
        switch (result) {
            case DialogResult.OK:
                Filename = fileDialog.FileName;
                executableName = Path.GetFileName(Filename);
                if (m_Paths.Contains(Filename)) {
                    // Emptying Filename makes the File.Exists test below false, so nothing is
                    // written for a duplicate.
                    Filename = "";
                    statusMessage = $"Path to {executableName} is Duplicate ";
                }
                else {
                    statusMessage = $"Path to {executableName} Added ";
                }
                break;
            case DialogResult.Cancel:
            default:
                Filename = "";
                statusMessage = "Command Cancelled";
                break;
        }

        // The loop takes the first Path.N, counting up from 1, whose name is not among the
        // existing [Processes] keys. For example, with Path.1 and Path.3 present, the new path
        // goes to Path.2. The loop always ends because the key set is finite.
        if (File.Exists(Filename)) {
            // if {theKey} doesnt exist in the Config File, use it
            var allKeysProcesses = Globals.ConfigFile.GetKeys(C_Section_Processes, @"Path\S+");
            var iKey = 1;
            while (true) {
                var newKey = $"Path.{iKey}";
                if (!allKeysProcesses.Contains(newKey)) {
                    Globals.ConfigFile.SetParameter(C_Section_Processes, newKey, Filename);
                    break;
                }

                iKey++;
            }

            // Rebuilds m_Paths from the config file and appends a fresh report to the display. The
            // new key is in [Processes], so that section is the one read.
            ConfigLoad_Processes();
        }

        DisplayStatusError(statusMessage, statusError);
    }

    /// <summary>
    /// Separates the items added here from the Tools items already in the menu.
    /// </summary>
    private void Install_Menu_Separator() {
        var separator = new ToolStripSeparator();

        MI_MainMenu_Tools.DropDownItems.Add(separator);
    }

    /// <summary>
    /// The timer is stopped first so that no restart can start while the form is closing; the
    /// trailer is journaled last.
    /// </summary>
    private void ShutdownForm() {
        Shutdown_System();
        ConfigSave_Local();
        Globals.Journal.WriteTrailer("SHUTDOWN", 9999);
    }

    //-----------------------------------------------------------------------------
    // Startup_System - 
    //-----------------------------------------------------------------------------
    private void Startup_System() {
        Start_Timers();
    }

    //-----------------------------------------------------------------------------
    // Shutdown_System - 
    //-----------------------------------------------------------------------------
    private void Shutdown_System() {
        Stop_Timers();
    }

    //-----------------------------------------------------------------------------
    // Start_Timers - 
    //-----------------------------------------------------------------------------
    private void Start_Timers() {
        // Setting Interval to 0 or a negative value throws ArgumentOutOfRangeException, so a
        // Timing value of 0 in the config fails here during Load. Setting Enabled to true and
        // calling Start() have the same effect.
        m_Timer_Polling = new Timer();
        m_Timer_Polling.Tick += M_Timer_Polling_Tick;
        m_Timer_Polling.Interval = m_Polling_MSDMT;
        m_Timer_Polling.Enabled = true;
        m_Timer_Polling.Start();
    }

    /// <summary>
    /// Reads m_Paths at each tick, so a list replaced by a reload or a clear is used from the next
    /// tick on. The check runs on the UI thread, so slow process lookups hold up the form.
    /// </summary>
    private void M_Timer_Polling_Tick(object sender, EventArgs e) {
        Check_Processes(m_Paths);
    }

    //-----------------------------------------------------------------------------
    // Stop_Timers - 
    //-----------------------------------------------------------------------------
    private void Stop_Timers() {
        // Stops only the timer made by Start_Timers; a tick already in progress on the UI thread
        // finishes first.
        m_Timer_Polling.Stop();
        m_Timer_Polling.Enabled = false;
    }

    //-----------------------------------------------------------------------------
    // Process_Command_Line_Arguments
    //-----------------------------------------------------------------------------
    private bool Process_Command_Line_Arguments() {
        var flag = true;

        // Only /MIN is acted on; it minimizes the window while the form loads.
        if (m_Command_Line_Args.Contains("/MIN")) WindowState = FormWindowState.Minimized;
        return flag;
    }

    //-----------------------------------------------------------------------------
    // ConfigLoad_Local - 
    //-----------------------------------------------------------------------------
    private void ConfigLoad_Local() {
        // Paths are loaded first so that their report starts the display; the timing value must be
        // read before Startup_System.
        ConfigLoad_Processes();
        ConfigLoad_Timing();
    }

    //-----------------------------------------------------------------------------
    // ConfigLoad_Processes - 
    //-----------------------------------------------------------------------------
    private void ConfigLoad_Processes() {
        // Each Path key is classified in key order. Example: Path.1=C:\a\x.exe (exists),
        // Path.2=C:\a\x.exe and Path.3=C:\b\y.exe (missing) give m_Paths=[C:\a\x.exe], with report
        // lines "Exists", "Duplicate" and "Does Not Exist". The duplicate test sees only accepted
        // paths, so a missing path listed twice is reported as "Does Not Exist" both times. Each
        // line is also journaled.
        var strDisplay = "";
        var journalString = "";
        m_Paths = new ArrayList();
        ArrayList allKeys = null;
        var section = C_Section_Processes;
        allKeys = Globals.ConfigFile.GetKeys(section, @"Path\S+");
        // Only one section is ever used; [Function] keys are ignored whenever [Processes] has any
        // Path key.
        if (allKeys.Count <= 0) {
            section = "Function";
            allKeys = Globals.ConfigFile.GetKeys("Function", @"Path\S+");
        }

        // With no keys, instructions are shown and m_Paths stays empty, so the timer polls
        // nothing.
        if (allKeys.Count <= 0) {
            // tell the user there are no Paths, use Tools to add 
            strDisplay += "There are NO MSDMT PATHS\r\n";
            strDisplay += "  Add Process Fullpaths to [Processes] section\r\n";
            strDisplay += "  or\r\n";
            strDisplay +=
                "  Use MENU >> Tools >> Add MSDMT Path to add one or more paths to MSDMT Executables in [Processes] section";
            T_Display.Text += strDisplay;
        }
        else {
            strDisplay = $"[{section}]\r\n";
            T_Display.Text += strDisplay;
            // for each key, print who and if it exists
            foreach (var theKey in allKeys) {
                // An empty or blanked value makes File.Exists false, so that key is reported as
                // not existing.
                var pathname = Globals.ConfigFile.GetParameter(section, (string)theKey);
                var processName = Path.GetFileNameWithoutExtension(pathname);
                if (m_Paths.Contains(pathname)) {
                    strDisplay = $"{theKey}={pathname} - Path is Duplicate\r\n" +
                                  $"    Process {processName} - WILL ALREADY be Monitored\r\n\r\n";
                    T_Display.Text += strDisplay;
                    journalString =
                        $"{theKey}={pathname} - Path is Duplicate, Process {processName}WILL ALREADY be Monitored";
                    Globals.Journal.WriteTS(journalString, 9999);
                }
                else {
                    if (File.Exists(pathname)) {
                        strDisplay = $"{theKey}={pathname} - Path Exists\r\n    Process {processName} - WILL be Monitored\r\n\r\n";
                        T_Display.Text += strDisplay;
                        m_Paths.Add(pathname);
                        journalString = $"{theKey}={pathname} - Path Found, Process {processName} WILL be Monitored";
                        Globals.Journal.WriteTS(journalString, 9999);
                    }
                    else {
                        strDisplay = $"{theKey}={pathname} - Path Does Not Exist\r\n    Process {processName} - WILL NOT be Monitored\r\n\r\n";
                        T_Display.Text += strDisplay;
                        journalString =
                            $"{theKey}={pathname} - Path Does Not Exist, Process {processName} WILL NOT be Monitored";
                        Globals.Journal.WriteTS(journalString, 9999);
                    }
                }
            }
        }
    }

    //-----------------------------------------------------------------------------
    // ConfigLoad_Timing - 
    //-----------------------------------------------------------------------------
    private void ConfigLoad_Timing() {
        var valueString = Globals.ConfigFile.GetParameter("Timing", C_Parm_Polling_MSDMT);
        // The current value, 500 unless changed, is passed as the second argument used for the
        // conversion.
        m_Polling_MSDMT = Conv.StringToInt32(valueString, m_Polling_MSDMT);
    }

    //-----------------------------------------------------------------------------
    // ConfigSave_Local - 
    //-----------------------------------------------------------------------------
    private void ConfigSave_Local() {
    }

    //-----------------------------------------------------------------------------
    // Check_Processes - 
    //-----------------------------------------------------------------------------
    private void Check_Processes(ArrayList thePathList) {
        // Each element is cast to string. Paths are checked one after another, and each missing
        // one is started at once, within the same tick.
        foreach (string processPath in thePathList) {
            var isActive = IsProcessRunning(processPath);
            if (!isActive)
                Process_Restart(processPath);
        }
    }

    //-----------------------------------------------------------------------------
    // IsProcessRunning - checks if the process is running
    //-----------------------------------------------------------------------------
    private bool IsProcessRunning(string theProcessPath) {
        // if process with name is running, return true, else false
        var retVal = false;
        // Matching is by file name only, from any folder. If C:\a\x.exe and C:\b\x.exe are both
        // listed, one running x process satisfies both, and the other is not started.
        var processName = Path.GetFileNameWithoutExtension(theProcessPath);
        var processes = Process.GetProcessesByName(processName);
        if (processes.Length != 0) retVal = true;
        else retVal = false;
        // GetProcessesByName returns Process objects that hold handles, so each one is disposed
        // after counting.
        foreach (var process in processes) process.Dispose();

        return retVal;
    }

    //-----------------------------------------------------------------------------
    // Process_Restart - restart an application
    //-----------------------------------------------------------------------------
    private void Process_Restart(string theProcessPath) {
        // startup the process
        var progStartInfo = new ProcessStartInfo();
        // The working directory is the executable's own folder, so relative paths used by the
        // restarted program resolve there.
        progStartInfo.WorkingDirectory = Path.GetDirectoryName(theProcessPath);
        progStartInfo.FileName = theProcessPath;
        var processName = Path.GetFileNameWithoutExtension(theProcessPath);
        try {
            // A successful restart is journaled to the crash log file and is not written to the
            // display.
            Process.Start(progStartInfo)?.Dispose();
            var strDisplay = $"Restarting Process: {processName} - Path: {theProcessPath}\r\n\r\n";
            var journalString = $"Restarting Process: {processName} - Path: {theProcessPath}";
            Globals.Journal.WriteTS(journalString, C_Default_Expire, m_Alternate_Journal_Fullpath);
        }
        catch (Exception e) {
            // A failed start, for example after the file was removed, is shown in the display. The
            // path stays in m_Paths, so it is tried again and reported on every tick.
            var strDisplay = "Exception: " + e.Message + "\r\n";
            T_Display.Text += strDisplay;
            // Repaints the text box at once rather than waiting for the message loop.
            T_Display.Update();
        }
    }

    #region Event Handlers

    //-----------------------------------------------------------------------------
    // Event Handler - QUALARO_Form_Load
    //-----------------------------------------------------------------------------
    private void QUALARO_Form_Load(object sender, EventArgs e) {
        // Runs after the constructor, once the controls and inherited menus exist.
        InitializeForm();
    }

    //-----------------------------------------------------------------------------
    // Event Handler - QUALARO_Form_FormClosing
    //-----------------------------------------------------------------------------
    private void QUALARO_Form_FormClosing(object sender, FormClosingEventArgs e) {
        // Runs on every FormClosing event; the handler does not check e.Cancel.
        ShutdownForm();
    }

    //-----------------------------------------------------------------------------
    // Event Handler - T_Display_KeyUp
    //-----------------------------------------------------------------------------
    private void T_Display_KeyUp(object sender, KeyEventArgs e) {
        // Escape clears the message display.
        if (e.KeyCode == Keys.Escape) T_Display.Text = "";
    }

    //-----------------------------------------------------------------------------
    // Event Handler - T_Display_MouseUp
    //-----------------------------------------------------------------------------
    private void T_Display_MouseUp(object sender, MouseEventArgs e) {
        // A right-click also clears the display.
        if (e.Button == MouseButtons.Right) T_Display.Text = "";
    }

    #endregion
} // end class QUALARO_Form
