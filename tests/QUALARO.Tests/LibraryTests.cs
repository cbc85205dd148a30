/*
 * Checks the library functions with xUnit, calling the APP and AppInfo versions side by side
 * wherever both exist and expecting them to agree. The tests expect a Mono run on Linux: they copy
 * /bin/sleep to start a process and compare Windows-style paths as text. Cases cover the version
 * banner, exception text, parent folders, the executable file table, field lists, error messages,
 * string vectors, process lookup, text flashing and navigation strings.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using APP_LIB;
using CTRL_LIB;
using ENUM_LIB;
using STR_LIB;
using Xunit;

// The forms and Globals are shared by the whole process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LibraryTests
{
    [Fact]
    public void VersionBanner_NamesProductVersionAndExecutableDate()
    {
        // The date is formatted in the current culture, which is the form the library's text is
        // expected to match.
        string theDate = File.GetLastWriteTime(Application.ExecutablePath).ToString();
        Assert.Equal(theDate, AppInfo.GetExecutableDate());
        Assert.Equal(theDate, APP.GetExecutableDate());
        // Without an entry program, Mono names the calling library as the product.
        Assert.Matches($@"^APP_LIB - Ver: 1\.0\.0\S* - {Regex.Escape(theDate)}$", APP.GetApplicationConfigInfo());
        Assert.Equal(APP.GetApplicationConfigInfo(), AppInfo.GetApplicationConfigInfo());
    }

    [Fact]
    public void ShowException_HoldsSourceMessageAndTrace()
    {
        try { throw new InvalidOperationException("boom"); }
        catch (Exception e)
        {
            foreach (string theText in new[] { APP.ShowException(e), AppInfo.ShowException(e) })
            {
                // Lines are separated by CRLF, and the source is the test assembly because the
                // throw happens here.
                Assert.StartsWith("EXCEPTION:\r\nSource=QUALARO.Tests\r\nMessage=boom\r\nString=System.InvalidOperationException", theText);
                Assert.Contains(nameof(ShowException_HoldsSourceMessageAndTrace), theText);
            }
        }
    }

    [Fact]
    public void GetParentDirectory_DropsLevelsWithinBounds()
    {
        foreach (Func<string, int, string> theParent in new Func<string, int, string>[] { APP.GetParentDirectory, AppInfo.GetParentDirectory })
        {
            Assert.Equal(@"C:\a\b", theParent(@"C:\a\b\c", 1));
            Assert.Equal(@"C:\a", theParent(@"C:\a\b\c", 2));
            // A negative level, or 4 on a path with only three folders, leaves the path as given.
            Assert.Equal(@"C:\a\b\c", theParent(@"C:\a\b\c", -1));
            Assert.Equal(@"C:\a\b\c", theParent(@"C:\a\b\c", 4));
        }
        // Without a level, APP.GetParentDirectory drops one folder.
        Assert.Equal(@"C:\a\b", APP.GetParentDirectory(@"C:\a\b\c"));
    }

    [Fact]
    public void GetConfigDirectory_WithoutBuildMarkerIsTheExecutableFolder()
    {
        // A Linux path holds no backslash, so no component is a marker.
        Assert.Equal(Path.GetDirectoryName(Application.ExecutablePath), AppInfo.GetConfigDirectory());
    }

    [Fact]
    public void DisplayExecutableInfo_ListsEveryFileWithTotals()
    {
        ArrayList theFiles = AppInfo.GetExecutableFiles();
        string theTable = AppInfo.DisplayExecutableInfo();
        string[] theLines = theTable.Split(new[] { "\r\n" }, StringSplitOptions.None);

        // The header row pads each column name with trailing spaces.
        Assert.Matches(@"^MODULE +VERSION +BUILD DATE/TIME +COMPANY +BYTES +KLOC +$", theLines[0]);
        foreach (string theFile in theFiles)
            Assert.Contains(theLines, l => l.StartsWith(Path.GetFileNameWithoutExtension(theFile)));
        long theBytes = theFiles.Cast<string>().Sum(f => new FileInfo(f).Length);
        // Everything after the last '=' is cut off, which leaves the KLOC total out of this
        // comparison.
        Assert.EndsWith($"Based on 18 Bytes per SLOC in DLL or EXE\r\nTotal Bytes={theBytes}\r\nTotal KLOC=", theTable.Substring(0, theTable.LastIndexOf('=') + 1));
        Assert.StartsWith("FileName=" + theFiles[0] + ",", AppInfo.GetExecutableFileInfo((string)theFiles[0]));

        // Under a culture whose decimal separator is a comma, the KLOC of each file still counts whole.
        CultureInfo theCulture = Thread.CurrentThread.CurrentCulture;
        Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            // 18000 is 18 bytes per line times 1000 lines. Each file is rounded to three places
            // before the sum, so 12345 bytes give 0.686.
            double theKloc = theFiles.Cast<string>().Sum(f => Math.Round(new FileInfo(f).Length / 18000.0, 3));
            // The expected total is formatted inside the try, under de-DE, so it carries a decimal
            // comma.
            Assert.EndsWith($"\r\nTotal KLOC={theKloc}", AppInfo.DisplayExecutableInfo());
        }
        finally { Thread.CurrentThread.CurrentCulture = theCulture; }
    }

    [Fact]
    public void FieldLists_SkipAMissingFieldAndKeepRecordOrder()
    {
        string theRecord = "InternalName=ab,Bytes=12345,KLOC=0.686";
        string[] theFields = { "KLOC", "Nothing", "InternalName" };

        // Lengths come in the order of the field list, KLOC then InternalName: 5 for "0.686" and 2
        // for "ab". The unknown field adds nothing.
        Assert.Equal(new object[] { 5, 2 }, AppInfo.GetFieldLengths(theRecord, theFields).ToArray());
        Assert.Equal(new object[] { "0.686", "ab" }, AppInfo.GetSelectedFieldValues(theRecord, theFields).ToArray());
        // Here the output follows the record, InternalName before KLOC, whatever the order of the
        // field list.
        Assert.Equal("InternalName=ab\r\nKLOC=0.686\r\n", AppInfo.ShowFileVersionInfo(theRecord, theFields));
        // An empty field list shows every field.
        Assert.Equal("InternalName=ab\r\nBytes=12345\r\nKLOC=0.686\r\n", AppInfo.ShowFileVersionInfo(theRecord, new string[] { }));
    }

    [Fact]
    public void MaxLengthsAndDataLine_PadToWidestAndRefuseUnequalLists()
    {
        ArrayList theMax = new ArrayList { 3, 1 };
        // Each position keeps the larger width, so {3,1} and {2,4} give {3,4}.
        AppInfo.GetMaxFieldLengths(ref theMax, new ArrayList { 2, 4 });
        Assert.Equal(new object[] { 3, 4 }, theMax.ToArray());
        ArrayList theLonger = new ArrayList { 1, 1, 1 };
        AppInfo.GetMaxFieldLengths(ref theMax, theLonger);
        // When the lists differ in length, the other list replaces the maximum outright.
        Assert.Same(theLonger, theMax);

        ArrayList theWidths = new ArrayList { 3, 4 };
        ArrayList theData = new ArrayList { "a", "b" };
        // Each value is padded to its width plus one space: "a" to four characters, "b" to five.
        Assert.Equal("a   b    \r\n", AppInfo.DisplayDataLine(ref theData, ref theWidths));
        ArrayList theShort = new ArrayList { "a" };
        // A data list shorter than the width list gives only the line end.
        Assert.Equal("\r\n", AppInfo.DisplayDataLine(ref theShort, ref theWidths));
    }

    [Fact]
    public void ErrorMessages_AgreeForEveryCodeAndAreEmptyOutsideTheEnum()
    {
        foreach (AppErrorCode theCode in Enum.GetValues(typeof(AppErrorCode)))
        {
            Assert.NotEqual("", ErrMsg.AppErrorCode_Message(theCode));
            Assert.Equal(ErrMsg.AppErrorCode_Message(theCode), APP.AppErrorCode_Message(theCode));
        }
        Assert.Equal("OK", APP.AppErrorCode_Message(AppErrorCode.APP_OK));
        // A number outside the enum gives an empty message from both functions.
        Assert.Equal("", ErrMsg.AppErrorCode_Message((AppErrorCode)99));
        Assert.Equal("", APP.AppErrorCode_Message((AppErrorCode)99));
    }

    [Fact]
    public void StringVector_ShowsItemsNullEntriesAndNone()
    {
        Assert.Equal("{[0]=a,[1]=b}", new StringVector("a", "b").ToString());
        // A null entry prints as nothing after its index.
        Assert.Equal("{[0]=a,[1]=}", new StringVector("a", null).ToString());
        // The count constructor makes empty entries.
        Assert.Equal("{[0]=,[1]=}", new StringVector(2).ToString());
        Assert.Equal("{}", new StringVector().ToString());
    }

    [Fact]
    public void ProcessLookup_FindsAProgramByNameAndItsThreads()
    {
        // Copying the program under a new name gives the process a name that no other process has.
        string theProgram = Path.Combine(Path.GetTempPath(), "qualaro_nap");
        File.Copy("/bin/sleep", theProgram, true);
        using (Process theNap = Process.Start(theProgram, "30"))
        {
            try
            {
                // Gives the process time to start before it is looked up.
                System.Threading.Thread.Sleep(300);
                Assert.Equal(theNap.Id, Ctrl.FindProcess("qualaro_nap").Id);
                Assert.Equal(theNap.Id, Ctrl.FindProcess("qualaro_nap", "", 0).Id);
                Assert.Equal(theNap.Id, Ctrl.FindProcessByNameOrWindowTitle("qualaro_nap", "x", 0).Id);
                Assert.True(Ctrl.FindThreads(Ctrl.FindProcess("qualaro_nap")).Count >= 1);
                // Under Mono every main window handle is zero.
                Assert.Equal(IntPtr.Zero, Ctrl.FindWindowByProcessNameOrWindowTitle("qualaro_nap", "", 0));
                Assert.Equal(IntPtr.Zero, Ctrl.FindProcessWindow("qualaro_n"));

                // Past the last match: the exact name is looked up at that index, and a pattern finds nothing.
                Assert.Null(Ctrl.FindProcessByExecutableName("qualaro_nap", 1));
                Assert.Null(Ctrl.FindProcessByExecutableName("^QUALARO_NA", 5));
                // A pattern with index -1 still finds the process.
                Assert.Equal(theNap.Id, Ctrl.FindProcessByExecutableName("^QUALARO_NA", -1).Id);
                Assert.Null(Ctrl.FindProcessByExecutableName("^QUALARO_NA", 0, true));
                // An empty name finds no process.
                Assert.Null(Ctrl.FindProcess("", "", 0));
            }
            finally { theNap.Kill(); }
        }
    }

    [Fact]
    public void TextFlash_FlashesAControlAndGivesItsTextBack()
    {
        using (Form theForm = new Form())
        {
            TextBox theBox = new TextBox { Text = "caption" };
            theForm.Controls.Add(theBox);
            theForm.Show();
            int theChanges = 0;
            // Subscribed after Show, so only the changes made by TextFlash are counted.
            theBox.TextChanged += (s, e) => theChanges++;

            Ctrl.TextFlash(theBox.Handle);

            // TextFlash is expected to make ten changes and to leave the caption restored.
            Assert.Equal(10, theChanges);
            Assert.Equal("caption", theBox.Text);
        }
    }

    [Fact]
    public void NavStrings_ReadRootFirstNumbersBeforeText()
    {
        TreeNode theChild = new TreeNode("Child [12] HWND=[00A3]");
        TreeNode theButton = new TreeNode("Button text=OK");
        new TreeNode("Text=").Nodes.Add(new TreeNode("Process Text=notepad", new[] { theChild }));
        theChild.Nodes.Add(theButton);
        theChild.Nodes.Add(new TreeNode("Nothing"));

        // Each node gives one segment, root first. "Text=" yields [], the process node gives its
        // text, the child gives its first bracketed number 12 without the HWND part, and the
        // button gives its text.
        Assert.Equal("[],[notepad],[12],[OK]", Ctrl.GetNavString(theButton));
        Assert.Equal("[12]", Ctrl.GetNumericNavString(theChild));
        // The button's text holds no number, so the numeric form is empty.
        Assert.Equal("", Ctrl.GetNumericNavString(theButton));
        Assert.Equal("[OK]", Ctrl.GetAlphabeticNavString(theButton));
        // A node with neither text nor number leaves an empty last segment after the comma.
        Assert.Equal("[],[notepad],[12],", Ctrl.GetNavString(theChild.Nodes[1]));
    }

    [Fact]
    public void NavigateToWindow_NeedsThePrefixAndAKnownProcess()
    {
        // A string that does not start with the empty [] segment finds no window.
        Assert.Equal(IntPtr.Zero, Ctrl.NavigateToWindow("[notepad],[0]"));
        Assert.Equal(IntPtr.Zero, Ctrl.NavigateToWindow("[],[no_such_qualaro_process],[0]"));
        Assert.Equal(IntPtr.Zero, Ctrl.GetControl("no_such_qualaro_process", 0));
        Assert.Equal(IntPtr.Zero, Ctrl.GetControl("no_such_qualaro_process", "OK"));
        // A text segment ends the walk at the window reached so far.
        Process theSelf = Process.GetCurrentProcess();
        // The process segment is a regex, anchored and escaped so that it matches only this
        // process.
        Assert.Equal(theSelf.MainWindowHandle, Ctrl.NavigateToWindow($"[],[^{Regex.Escape(theSelf.ProcessName)}$],[OK]"));
    }
}
