// Example: calls each library function once on its command-line arguments and prints the result.
// Usage: Example.exe PATH LEVEL PROCESS-NAME NAVIGATION-STRING
using System;
using System.Diagnostics;
using System.Windows.Forms;

using APP_LIB;
using CTRL_LIB;
using ENUM_LIB;
using STR_LIB;

/// <summary>
/// Main runs straight through and returns, and no Application.Run starts a message loop.
/// </summary>
internal static class Example
{
    /// <summary>
    /// Windows Forms needs a single-threaded apartment for the form and text box created at the
    /// end.
    /// </summary>
    [STAThread]
    private static void Main(string[] theArgs)
    {
        // Fewer than four arguments throw IndexOutOfRangeException, and a LEVEL that is not a
        // whole number makes int.Parse throw FormatException.
        string thePath = theArgs[0], theProcessName = theArgs[2];
        int theLevel = int.Parse(theArgs[1]);

        Console.WriteLine("Banner: " + APP.GetApplicationConfigInfo() + " | " + AppInfo.GetApplicationConfigInfo());
        Console.WriteLine("Config folder: " + AppInfo.GetConfigDirectory());
        Console.WriteLine("Parent folder: " + APP.GetParentDirectory(thePath, theLevel) + " | " + AppInfo.GetParentDirectory(thePath, theLevel));
        Console.WriteLine("Files:\r\n" + AppInfo.DisplayExecutableInfo());
        // The exception is thrown and caught, not only constructed, so it carries a stack trace
        // and a source for ShowException.
        try { throw new ArgumentException("no parent at level " + theLevel, nameof(thePath)); }
        catch (Exception e) { Console.WriteLine("Exception: " + APP.ShowException(e) + AppInfo.ShowException(e)); }
        foreach (AppErrorCode theCode in Enum.GetValues(typeof(AppErrorCode)))
            Console.WriteLine($"Message of {theCode}: {ErrMsg.AppErrorCode_Message(theCode)} | {APP.AppErrorCode_Message(theCode)}");
        Console.WriteLine("StringVector: " + new StringVector(theArgs));

        Process theProcess = Ctrl.FindProcess(theProcessName);
        Console.WriteLine("Process: " + (theProcess == null ? "no process " + theProcessName
                                   : $"{theProcess.ProcessName} pid {theProcess.Id}, {Ctrl.FindThreads(theProcess).Count} threads"));

        TreeNode theChild = new TreeNode("Child Window [0]");
        // Builds a chain of three nodes: the root "Text=", then the process node, then the child.
        // GetNavString reads this shape from the root down.
        new TreeNode("Text=").Nodes.Add(new TreeNode("Process Text=" + theProcessName, new[] { theChild }));
        Console.WriteLine("Navigation: " + Ctrl.GetNavString(theChild) + " | " + Ctrl.NavigateToWindow(theArgs[3]));

        // The form is shown so that the text box is a live window when TextFlash works on its
        // handle.
        Form theForm = new Form();
        TextBox theBox = new TextBox { Text = theProcessName };
        theForm.Controls.Add(theBox);
        theForm.Show();
        Ctrl.TextFlash(theBox.Handle);
        Console.WriteLine("TextFlash: " + theBox.Text);
    }
}
