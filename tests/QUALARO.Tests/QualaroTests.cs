/*
 * Drives QUALARO_Form end to end as xUnit tests. Each test instance makes its own temporary folder
 * and repoints Globals at it before any form exists. It then writes the INI text and starts the
 * form, and the tests pump Windows Forms messages and read the display text box, the journal, the
 * crash log and the INI file. Protected event methods and base-class fields are reached through
 * reflection, and Dispose closes the form and deletes the folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using CONV_LIB;
using GLOBALS;
using QUALARO;
using STD_APP;
using Xunit;

/// <summary>
/// The program's jobs through QUALARO_Form as Program.Main creates it, with Globals pointed at a
/// folder of the test's own.
/// </summary>
public class QualaroTests : IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test gets a folder of its own.
    /// </summary>
    private readonly string m_Folder = Path.Combine(Path.GetTempPath(), "qualaro-" + Guid.NewGuid().ToString("N"));
    private readonly string m_Config;
    private QUALARO_Form m_Form;

    public QualaroTests()
    {
        Directory.CreateDirectory(m_Folder);
        m_Config = Path.Combine(m_Folder, "QUALARO.ini");
        // Globals is static and shared, so every field is replaced before a form reads it. A fresh
        // ConfigFile also starts with an empty buffer.
        Globals.Directory = m_Folder;
        Globals.ConfigFile = new ConfigFile(m_Config);
        Globals.Journal = new Journal(Path.Combine(m_Folder, "Logs"));
    }

    public void Dispose()
    {
        // Tests that never call Start leave m_Form null.
        if (m_Form != null && !m_Form.IsDisposed)
            m_Form.Close();
        Directory.Delete(m_Folder, true);
    }

    private string Log(string theName) => File.ReadAllText(Path.Combine(m_Folder, "Logs", theName));
    private string Display => m_Form.Controls.Find("T_Display", true)[0].Text;

    private object m_LoadedState;

    private void Start(string theConfig, params string[] theArgs)
    {
        // The INI is written before the form is built, because the form's Load reads the
        // configuration.
        File.WriteAllText(m_Config, theConfig);
        m_Form = new QUALARO_Form(theArgs);
        // Without a window manager X keeps every window open, and WindowState reads it back as
        // Normal; the state that the form asked for during its Load is read there.
        m_Form.Load += (s, e) => m_LoadedState = typeof(Form).GetField("window_state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);
        m_Form.Show();
        Application.DoEvents();
    }

    /// <summary>A copy of a short native program, under a name that nothing else runs.</summary>
    private string Program(string theName)
    {
        string thePath = Path.Combine(m_Folder, theName);
        // /bin/true exits at once, so the watchdog finds the program stopped. File.Copy without
        // overwrite throws if the name is reused in the folder.
        File.Copy("/bin/true", thePath);
        return thePath;
    }

    private static void Pump(int theMilliseconds, Func<bool> theDone = null)
    {
        DateTime theEnd = DateTime.Now.AddMilliseconds(theMilliseconds);
        // Stops at the deadline or as soon as theDone returns true. Pump(600) runs about thirty
        // rounds of DoEvents and a 20 ms sleep.
        while (DateTime.Now < theEnd && !(theDone?.Invoke() ?? false))
        {
            Application.DoEvents();
            Thread.Sleep(20);
        }
    }

    private static void Raise(object theControl, string theHandler, EventArgs e)
    {
        // Calling the protected On* method raises the event, so the form's own handlers run as
        // they would for real input.
        theControl.GetType().GetMethod(theHandler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(theControl, new object[] { e });
    }

    /// <summary>
    /// TW_SIZE and B_SIZE are fields of StdApp, so they are looked up on that type rather than on
    /// the form's own type.
    /// </summary>
    private T Base<T>(string theField) => (T)typeof(StdApp).GetField(theField, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_Form);

    [Fact]
    public void Start_ListsEachPathAsMonitoredMissingOrDuplicate()
    {
        string theIdle = Path.Combine(m_Folder, "idle.exe");
        // An empty file is enough, since the listing only checks that the path exists.
        File.WriteAllText(theIdle, "");
        // Path.3 repeats Path.1 and Path.2 does not exist. /MIN asks for a minimized window.
        Start($"[Processes]\r\nPath.1={theIdle}\r\nPath.2=/no/such/gone.exe\r\nPath.3={theIdle}\r\n[Timing]\r\nPolling.MSDMT=60000\r\n", "/MIN");

        Assert.Contains($"[Processes]\r\nPath.1={theIdle} - Path Exists\r\n    Process idle - WILL be Monitored", Display);
        Assert.Contains("Path.2=/no/such/gone.exe - Path Does Not Exist\r\n    Process gone - WILL NOT be Monitored", Display);
        Assert.Contains($"Path.3={theIdle} - Path is Duplicate\r\n    Process idle - WILL ALREADY be Monitored", Display);
        string theJournal = Log("Journal.txt");
        Assert.Contains(" STARTUP - ", theJournal);
        Assert.Contains("Path Found, Process idle WILL be Monitored", theJournal);
        Assert.Contains("Process gone WILL NOT be Monitored", theJournal);
        Assert.Contains("Path is Duplicate, Process idleWILL ALREADY be Monitored", theJournal);
        // Only the first, existing copy of the path is kept for monitoring.
        Assert.Equal(new[] { theIdle }, m_Form.m_Paths.Cast<string>());
        Assert.Equal(60000, m_Form.m_Polling_MSDMT);
        Assert.Equal(FormWindowState.Minimized, m_LoadedState);
    }

    [Fact]
    public void Start_ReadsFunctionPathsOnlyWhenProcessesHasNone()
    {
        // A Polling.MSDMT that is not a whole number falls back to 500 ms, and without /MIN the
        // form opens in the normal state.
        Start("[Function]\r\nPath.1=/no/such/tool.exe\r\n[Timing]\r\nPolling.MSDMT=none\r\n");
        Assert.Contains("[Function]\r\nPath.1=/no/such/tool.exe - Path Does Not Exist", Display);
        Assert.Equal(500, m_Form.m_Polling_MSDMT);
        Assert.Equal(FormWindowState.Normal, m_LoadedState);
    }

    [Fact]
    public void Watchdog_RestartsAStoppedProgramIntoTheCrashLog()
    {
        string theProgram = Program("qualaro_true");
        Start($"[Processes]\r\nPath.1={theProgram}\r\n[Timing]\r\nPolling.MSDMT=100\r\n");
        string theCrashLog = Path.Combine(m_Folder, "Logs", "Crash Log.txt");
        // Waits up to ten seconds for the crash log to appear.
        Pump(10000, () => File.Exists(theCrashLog));
        Assert.Contains($"Restarting Process: qualaro_true - Path: {theProgram}", Log("Crash Log.txt"));
    }

    [Fact]
    public void ClearPaths_BlanksPathsAndStopsMonitoring()
    {
        string theProgram = Program("qualaro_clear");
        Start($"[Processes]\r\nPath.1={theProgram}\r\n[Function]\r\nPath.1={theProgram}\r\nPath.2=/no/such/x.exe\r\n[Timing]\r\nPolling.MSDMT=100\r\n");
        ToolStripMenuItem theTools = (ToolStripMenuItem)m_Form.MainMenuStrip.Items[0];
        // PerformClick on the menu item runs its handler as a click would.
        theTools.DropDownItems.Cast<ToolStripItem>().Single(i => i.Text == "Clear MSDMT Paths").PerformClick();

        Assert.Equal(new[] { "View Logs", "Clear MSDMT Paths", "Add MSDMT Path" },
                     theTools.DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Text));
        // Every Path.N in [Processes] and [Function] is kept with an empty value, and [Timing] is
        // left untouched.
        Assert.Equal(new[] { "[Processes]", "Path.1=", "[Function]", "Path.1=", "Path.2=", "[Timing]", "Polling.MSDMT=100" }, File.ReadAllLines(m_Config));
        Assert.Equal("Clear MSDMT Paths", m_Form.Controls.OfType<StatusStrip>().Single().Items[0].Text);
        string theCrashLog = Path.Combine(m_Folder, "Logs", "Crash Log.txt");
        // The crash log may already hold a restart from before the click, so only its growth is
        // checked.
        string theBefore = File.Exists(theCrashLog) ? File.ReadAllText(theCrashLog) : "";
        // 600 ms is six polling periods of 100 ms, during which no restart may be written.
        Pump(600);
        Assert.Equal(theBefore, File.Exists(theCrashLog) ? File.ReadAllText(theCrashLog) : "");
    }

    [Fact]
    public void Display_EscOrRightClickClearsIt()
    {
        Start("");
        Control theDisplay = m_Form.Controls.Find("T_Display", true)[0];
        // A key other than Escape leaves the startup listing in place.
        Raise(theDisplay, "OnKeyUp", new KeyEventArgs(Keys.A));
        Assert.NotEqual("", theDisplay.Text);
        Raise(theDisplay, "OnKeyUp", new KeyEventArgs(Keys.Escape));
        Assert.Equal("", theDisplay.Text);
        theDisplay.Text = "x";
        // A left click leaves the text, since only the right button clears it.
        Raise(theDisplay, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
        Assert.Equal("x", theDisplay.Text);
        Raise(theDisplay, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
        Assert.Equal("", theDisplay.Text);
    }

    [Fact]
    public void Close_WritesShutdown()
    {
        Start("");
        m_Form.Close();
        // [\s\S]* spans line breaks, so SHUTDOWN must come after STARTUP anywhere in the journal.
        Assert.Matches(@"STARTUP - [\s\S]* SHUTDOWN - ", Log("Journal.txt"));
    }

    [Fact]
    public void Sizes_SaveAndSelectBoundsPerSize()
    {
        Start("[Form]\r\nSizes=2\r\n");
        TrackBar theSizes = Base<TrackBar>("TW_SIZE");
        Button theSave = Base<Button>("B_SIZE");
        Assert.Equal(2, theSizes.Maximum);

        m_Form.Bounds = new Rectangle(10, 20, 600, 300);
        theSave.PerformClick();
        // The form's actual bounds are compared, since the window system may place the form
        // differently from what was set.
        Assert.Equal($"{m_Form.Left},{m_Form.Top},{m_Form.Width},{m_Form.Height}", Globals.ConfigFile.GetParameter("Form", "Size.1"));
        // No Size key was written before, so the trackbar started at 1.
        Assert.Equal("1", Globals.ConfigFile.GetParameter("Form", "Size"));

        Rectangle theSaved = m_Form.Bounds;
        m_Form.Bounds = new Rectangle(50, 60, 500, 250);
        theSizes.Value = 2;
        Raise(theSizes, "OnScroll", EventArgs.Empty);
        // Size.2 holds no bounds yet, so scrolling to it leaves the form where it is.
        Assert.Equal(new Rectangle(50, 60, 500, 250), m_Form.Bounds);
        theSizes.Value = 1;
        Raise(theSizes, "OnScroll", EventArgs.Empty);
        Assert.Equal(theSaved, m_Form.Bounds);

        // The file is changed behind the ConfigFile's buffer, and the right mouse-up rereads it.
        File.WriteAllText(m_Config, File.ReadAllText(m_Config).Replace("Sizes=2", "Sizes=5"));
        Raise(theSizes, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
        Assert.Equal(5, theSizes.Maximum);

        bool theScrolls = m_Form.AutoScroll;
        Raise(theSave, "OnMouseUp", new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0));
        Assert.NotEqual(theScrolls, m_Form.AutoScroll);
    }

    [Fact]
    public void ChangeIdDialog_ShowsTheIdAndReturnStoresTheTypedText()
    {
        Change_ID_Dialog theDialog = new Change_ID_Dialog { ID = "W1AW" };
        theDialog.Show();
        Control theBox = theDialog.Controls.Find("T_ID", true)[0];
        Assert.Equal("W1AW", theBox.Text);
        theBox.Text = "K1ABC";
        Raise(theBox, "OnKeyUp", new KeyEventArgs(Keys.Tab));
        Assert.Equal("W1AW", theDialog.ID);
        Raise(theBox, "OnKeyUp", new KeyEventArgs(Keys.Return));
        // Return stores the text and closes the dialog, which disposes it.
        Assert.Equal("K1ABC", theDialog.ID);
        Assert.True(theDialog.IsDisposed);
    }

    [Fact]
    public void ConfigFile_ReadsWritesAndRereadsTheIni()
    {
        ConfigFile theFile = Globals.ConfigFile;
        Assert.Equal("", theFile.GetParameter("Options", "Editor"));
        theFile.SetParameter("Processes", "Path.2", "b.exe");
        // With no file, SetParameter starts an empty one and adds the section and the key.
        Assert.Equal(new[] { "[Processes]", "Path.2=b.exe" }, File.ReadAllLines(m_Config));

        File.WriteAllText(m_Config, "[processes]\r\n; Path.0=old\r\nPath.3=c.exe\r\nOther=1\r\n[Timing]\r\nPath.9=t\r\n");
        // The buffer still holds the earlier lines, so the file written outside the program is not
        // seen yet.
        Assert.Equal("b.exe", theFile.GetParameter("Processes", "Path.2"));
        theFile.Buffer_Dirty();
        // Section and key names match without regard to case.
        Assert.Equal("c.exe", theFile.GetParameter("PROCESSES", "path.3"));
        // A new key goes after the section's last key line, Other=1, and before [Timing].
        theFile.SetParameter("Processes", "Path.1", "a.exe");
        // An existing key is replaced by the whole new line, so its spelling becomes PATH.3.
        theFile.SetParameter("Processes", "PATH.3", "d.exe");
        // The commented line and Other fall outside the pattern, Path.9 belongs to [Timing], and
        // keys come in file order.
        Assert.Equal(new object[] { "PATH.3", "Path.1" }, theFile.GetKeys("Processes", @"Path\S+").ToArray());
        Assert.Equal(new[] { "[processes]", "; Path.0=old", "PATH.3=d.exe", "Other=1", "Path.1=a.exe", "[Timing]", "Path.9=t" }, File.ReadAllLines(m_Config));
    }

    [Fact]
    public void Conv_FallsBackOnEmptyOrNonNumericText()
    {
        Assert.Equal(250, Conv.StringToInt32("250", 7));
        Assert.Equal(7, Conv.StringToInt32("", 7));
        // A decimal is not a whole number, so the default is returned.
        Assert.Equal(7, Conv.StringToInt32("2.5", 7));
    }
}
