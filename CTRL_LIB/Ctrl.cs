/*
 * Finds running processes by regular-expression match on executable name or main window title, and
 * reaches their windows and child controls through the native helpers in ExtDLL. Most lookup
 * methods route through FindProcessByExecutableName and FindProcessByWindowTitle. Those two share
 * one convention: a non-negative index picks the zero-based Nth match, and a negative index picks
 * the last one. The window methods take a found process's MainWindowHandle and ask ExtDLL for
 * children by index or key, read or set their text, or list them. GetNavString turns a TreeNode
 * path into a bracketed string, and NavigateToWindow walks such a string from a process down
 * through child indices to a window handle.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Threading;
using System.IO;
using EXTDLL;

namespace CTRL_LIB
{
    /// <summary>
    /// Holds only static helpers with no shared state, so every process search takes a fresh
    /// snapshot from Process.GetProcesses.
    /// </summary>
    public class Ctrl
    {
        
        /// <summary>
        /// Treats the key first as a process-name pattern and, only when that yields null, as a
        /// window-title pattern, both case-insensitive. A key such as "note" can therefore hit a
        /// process whose name matches even when a different process has that text in its title.
        /// </summary>
        public static Process FindProcess(string theProcessNameOrTitle, int theSearchIndex = 0)
        {

            Process myFoundProcess;
            myFoundProcess = FindProcessByExecutableName(theProcessNameOrTitle, theSearchIndex);
            if (myFoundProcess == null)
                myFoundProcess = FindProcessByWindowTitle(theProcessNameOrTitle, theSearchIndex);
            return myFoundProcess;

        }



        /// <summary>
        /// Unlike the one-key overload, this searches exactly one source. A non-empty process name
        /// wins and the title is then ignored, even if the name search returns null. With both
        /// empty the result is null.
        /// </summary>
        public static Process FindProcess(string theProcessName, string theWindowTitle, int theSearchIndex)
        {
            Process myProcess;
            if (theProcessName.Length > 0)
                myProcess = FindProcessByExecutableName(theProcessName, theSearchIndex);
            else if (theWindowTitle.Length > 0)
                myProcess = FindProcessByWindowTitle(theWindowTitle, theSearchIndex);
            else
                myProcess = null;
            return myProcess;
        }


        /// <summary>
        /// Scans each process's MainWindowTitle against thePattern. The default ".+" matches any
        /// non-empty title, so processes with an empty title are skipped. Matching is
        /// case-insensitive unless isCaseSensitive is true. An invalid pattern throws from the
        /// Regex constructor before any scanning, since that call sits outside the per-process try.
        /// </summary>
        public static Process FindProcessByWindowTitle(string thePattern = ".+", int theMatchIndex = 0, bool isCaseSensitive = false)
        {

            Regex myRegex;


            Process[] myProcesses = Process.GetProcesses();
            if (isCaseSensitive == true)
                myRegex = new Regex(thePattern);
            else
                myRegex = new Regex(thePattern, RegexOptions.IgnoreCase);

            Process myProcess;
            Process myMatchingProcess;
            string myProcessTitle;
            int myMatchCount = 0;

            myMatchingProcess = null;
            for (int index = 0; index < myProcesses.Length; index++)
            {

                // An exception while reading one process drops only that process; the scan goes on
                // with the next one.
                try
                {
                    myProcess = myProcesses[index];
                    myProcessTitle = myProcess.MainWindowTitle;
                    if (myRegex.IsMatch(myProcessTitle))
                    {
                        myMatchCount++;
                        myMatchingProcess = myProcess;
                        // The index is zero-based over matches in snapshot order. With
                        // theMatchIndex 1, the first match makes the count 1 (not > 1) and the
                        // second makes it 2, so the second match is returned.
                        if (theMatchIndex >= 0)
                            if (myMatchCount > theMatchIndex)
                                return myMatchingProcess;
                    }

                }
                // ignore process due to access priviledges
                catch
                {
                }

            }




            // A negative index never returns early, so after the full scan myMatchingProcess holds
            // the last match in snapshot order, or null if none matched. A non-negative index that
            // was never reached gives null.
            if (theMatchIndex < 0)
                return myMatchingProcess;
            else
                return null;
        }


        /// <summary>
        /// Uses the same match counting as FindProcessByWindowTitle, but against ProcessName, which
        /// carries no ".exe" suffix. When the regex scan does not reach a non-negative index, it
        /// falls back to an exact-name lookup.
        /// </summary>
        public static Process FindProcessByExecutableName(string thePattern = ".+", int theMatchIndex = 0, bool isCaseSensitive = false)
        {

            Regex myRegex;


            Process[] myProcesses = Process.GetProcesses();
            if (isCaseSensitive == true)
                myRegex = new Regex(thePattern);
            else
                myRegex = new Regex(thePattern, RegexOptions.IgnoreCase);

            Process myProcess;
            Process myMatchingProcess;
            string myProcessName;
            int myMatchCount = 0;

            String myNoteString = "";
            String myBittage = "";
            String myProcessFileName = "";


            myMatchingProcess = null;
            for (int index = 0; index < myProcesses.Length; index++)
            {
                // These defaults are reset for each process; myBittage becomes "32" only when
                // reading or matching that process throws.
                myProcessName = "N/A";
                myProcessFileName = "N/A";
                myBittage = "64";

                try
                {
                    myProcess = myProcesses[index];
                    myProcessName = myProcess.ProcessName;
                    if (myRegex.IsMatch(myProcessName))
                    {
                        myMatchCount++;
                        myMatchingProcess = myProcess;
                        if (theMatchIndex >= 0)
                        {
                            // we found the matching process at the matching index
                            if (myMatchCount > theMatchIndex)
                                return myMatchingProcess;
                        }
                    }
                }
                catch (Exception e)
                {
                    myBittage = "32";
                    string myMessage = e.Message;
                }
                // One line is appended for each process the loop passes without returning, with
                // the bits and name padded to columns of 5 and 20 characters.
                myNoteString += String.Format("Bits={0,-5}Name={1,-20}Filename={2}\r\n", myBittage, myProcessName, myProcessFileName);
            }


            // if the caller was interested in the matched item, then return it
            if (theMatchIndex < 0)
            {
                return myMatchingProcess;
            }

            // otherwise, the caller wants to find a specific matching process
            // several processes may have the same name
            else
            {
                // A non-negative index that was not reached by the regex scan falls back to an
                // exact name lookup and returns its process at that index, or null when there are
                // not that many; a pattern holding regex syntax will usually find nothing here.
                Process[] myProcessesByName = Process.GetProcessesByName(thePattern);
                // GetUpperBound(0) is Length - 1. With three same-named processes, indices 0 to 2
                // succeed and 3 gives null; an empty array has upper bound -1, so every index
                // gives null.
                if (myProcessesByName.GetUpperBound(0) >= theMatchIndex)
                    myMatchingProcess = myProcessesByName[theMatchIndex];
                else
                    myMatchingProcess = null;
                return myMatchingProcess;
            }

        }

        /// <summary>
        /// Returns the main window handle of the first process, in snapshot order, whose executable
        /// file name contains the key as a case-insensitive plain substring, not a regex. Returns
        /// IntPtr.Zero when none does. A match whose process has no main window still ends the
        /// search and returns that zero handle.
        /// </summary>
        public static IntPtr FindProcessWindow(string theProcessModuleNameKey)
        {
            Process[] myProcesses;

            myProcesses = Process.GetProcesses();
            int myProcessesCount = myProcesses.Length;

            Process myProcess;
            string myFilename;
            int myErrorCount = 0;
            string myErrorMessage;
            string myKey = theProcessModuleNameKey.ToLower();

            for (int index = 0; index < myProcessesCount; index++)
            {
                try
                {
                    myProcess = myProcesses[index];
                    // Reading MainModule can throw for processes that cannot be inspected. Such
                    // processes fall into the catch, which counts them and moves on.
                    myFilename = Path.GetFileName(myProcess.MainModule.FileName);
                    string myLowerFilename = myFilename.ToLower();
                    if (myLowerFilename.Contains(myKey))
                    {
                        string myMachineName;
                        IntPtr myHandle;
                        string myTitle;

                        // Machine name and title are read, but only the handle decides the result.
                        myMachineName = myProcess.MachineName;
                        myHandle = myProcess.MainWindowHandle;
                        myTitle = myProcess.MainWindowTitle;
                        {
                            return myHandle;
                        }
                    }
                }
                catch (Exception e)
                {
                    myErrorMessage = e.Message;
                    myErrorCount++;
                }
            }

            return IntPtr.Zero;
        }

        //** Return process given the process name or window title
        public static Process FindProcessByNameOrWindowTitle(string theProcessName, string theWindowTitle, int theProcessIndex)
        {
            Process myProcess;

            // Follows the same name-first choice as the three-argument FindProcess: the title is
            // consulted only when theProcessName is empty.
            if (theProcessName.Length > 0)
                myProcess = FindProcessByExecutableName(theProcessName, theProcessIndex);
            else if (theWindowTitle.Length > 0)
                myProcess = FindProcessByWindowTitle(theWindowTitle, theProcessIndex);
            else
                myProcess = null;
            return myProcess;
        }

        /// <summary>
        /// Resolves a process by name, or else by title, and returns its MainWindowHandle, or
        /// IntPtr.Zero when no process is found.
        /// </summary>
        public static IntPtr FindWindowByProcessNameOrWindowTitle(string theProcessName, string theWindowTitle, int theProcessIndex)
        {

            IntPtr myWindowHandle;

            Process myProcess = FindProcessByNameOrWindowTitle(theProcessName, theWindowTitle, theProcessIndex);

            // The process is chosen again by the same name-first rule, and this result replaces
            // the one above. For a non-null name, the != String.Empty test behaves like the Length
            // check.
            if (theProcessName != String.Empty)
                myProcess = FindProcessByExecutableName(theProcessName, theProcessIndex);
            else if (theWindowTitle.Length > 0)
                myProcess = FindProcessByWindowTitle(theWindowTitle, theProcessIndex);
            else
                myProcess = null;

            if (myProcess == null)
                myWindowHandle = IntPtr.Zero;
            else
                myWindowHandle = myProcess.MainWindowHandle;

            return myWindowHandle;

        }





        /// <summary>
        /// Returns the process's own Threads collection; the id, handle, count and formatted thread
        /// list built here stay inside the method.
        /// </summary>
        public static ProcessThreadCollection FindThreads(Process theProcess)
        {
            long myProcessID;
            long myWindowHandle;
            int myThreadCount;


            myProcessID = theProcess.Id;
            myWindowHandle = (long)theProcess.MainWindowHandle;
            myThreadCount = theProcess.Threads.Count;



            string myThreadsString = string.Empty;
            ProcessThreadCollection myCollection = theProcess.Threads;
            foreach (ProcessThread myThread in myCollection)
            {
                // Mono on Linux counts the threads but holds each as a null entry.
                if (myThread == null)
                    continue;
                // Each line shows the thread id as 8 hex digits, the priority level and the start
                // time, with the Components column fixed at 0.
                myThreadsString += string.Format(
                    "ThreadID:{0:X8}, Priority:{1}, Started:{2}, Components{3}\r\n",
                    myThread.Id, myThread.PriorityLevel, myThread.StartTime, 0);
            }
            return myCollection;
        }

        /// <summary>
        /// Finds the process with the one-key FindProcess (name, then title) and asks ExtDLL for
        /// the child window at theChildWindowIndex under its main window. The handle and index are
        /// passed as uint for ExtDLL.
        /// </summary>
        public static IntPtr GetControl(string theProcessSearchKey, int theChildWindowIndex)
        {


            Process myProcess;
            IntPtr myParentWindowHandle;
            IntPtr myChildWindowHandle;

            // FindProcess returns null when nothing matches, and then there is no window.
            myProcess = FindProcess(theProcessSearchKey);
            if (myProcess == null)
                return IntPtr.Zero;
            myParentWindowHandle = myProcess.MainWindowHandle;
            myChildWindowHandle = (IntPtr)ExtDLL.GetChildWindowByIndex((uint)myParentWindowHandle, (uint)theChildWindowIndex);

            return myChildWindowHandle;
        }

        /// <summary>
        /// Works like the index overload, but looks up the child by theControlSearchKey through
        /// ExtDLL.GetChildWindowByKey; returns IntPtr.Zero when no process matches.
        /// </summary>
        public static IntPtr GetControl(string theProcessSearchKey, string theControlSearchKey)
        {

            Process myProcess;
            IntPtr myParentWindowHandle;
            IntPtr myChildWindowHandle;

            myProcess = FindProcess(theProcessSearchKey, 0);
            if (myProcess == null)
                return IntPtr.Zero;
            myParentWindowHandle = myProcess.MainWindowHandle;
            myChildWindowHandle = (IntPtr)ExtDLL.GetChildWindowByKey((uint)myParentWindowHandle, theControlSearchKey);

            return myChildWindowHandle;
        }
        /// <summary>
        /// Lists the children of the process's main window as text, one line per child with its
        /// index, its handle as at least 8 hex digits and its window text. Returns an empty string
        /// when the process has no main window.
        /// </summary>
        public static string FindChild(Process theProcess, string theSearchKey, int theSearchIndex)
        {

            string myFoundString = "";
            IntPtr myParentWindowHandle = theProcess.MainWindowHandle;
            if (myParentWindowHandle != IntPtr.Zero)
            {
                IntPtr myChildWindowHandle;

                uint myChildIndex = 0;
                // Indices are probed from 0 upward and the first zero handle ends the list. For
                // example, handles at 0 and 1 and zero at 2 give two lines.
                for (; ; )
                {
                    myChildWindowHandle = (IntPtr)ExtDLL.GetChildWindowByIndex((uint)myParentWindowHandle, myChildIndex);
                    if (myChildWindowHandle != IntPtr.Zero)
                    {
                        string myCaption = "";
                        // A 256-space string is passed as the text buffer, with its length as the
                        // size, and the text comes back as the return value.
                        myCaption = myCaption.PadRight(256, ' ');
                        string myText = ExtDLL.CWnd_GetText((uint)myChildWindowHandle, (uint)myCaption.Length, myCaption);
                        myFoundString += string.Format(" Child Window# {0,2}, HWND={1:X8}, Text={2}\r\n", myChildIndex, (long)myChildWindowHandle, myText);
                    }
                    else
                    {
                        break;
                    }
                    myChildIndex++;
                }


            }
            return myFoundString;
        }




        /// <summary>
        /// Makes a window blink by swapping its text with "XXXXXXX" and back five times, 100 ms
        /// each, so the calling thread blocks for about one second. The text read once at the start
        /// is the last one written, so the window ends as it began.
        /// </summary>
        public static void TextFlash(IntPtr theWindowHandle)
        {
            string myCaption;
            string myBlankCaption = "XXXXXXX";

            string myBlankString = "";
            // 255 spaces serve as the read buffer and its size, one fewer than FindChild uses.
            myBlankString = myBlankString.PadRight(255, ' ');
            myCaption = ExtDLL.CWnd_GetText((uint)theWindowHandle, (uint)myBlankString.Length, myBlankString);

            for (int index = 0; index < 5; index++)
            {
                ExtDLL.CWnd_SetText((uint)theWindowHandle, myBlankCaption);
                Thread.Sleep(100);
                ExtDLL.CWnd_SetText((uint)theWindowHandle, myCaption);
                Thread.Sleep(100);
            }

        }


        /// <summary>
        /// Builds a comma-separated path from the tree root down to theNode by recursing on Parent.
        /// Each node contributes its numeric segment or, failing that, its Text= segment, and a
        /// node with neither contributes an empty piece. Example: root "Text=" gives "[]", child
        /// "Text=notepad" and grandchild "Child [2]" then give "[],[notepad],[2]", the form
        /// NavigateToWindow reads.
        /// </summary>
        public static String GetNavString(TreeNode theNode)
        {
            string myRetString = "";


            myRetString = GetNumericNavString(theNode);
            if (myRetString.Length <= 0)
                myRetString = GetAlphabeticNavString(theNode);

            TreeNode myParent = theNode.Parent;
            if (myParent != null)
                myRetString = GetNavString(myParent) + "," + myRetString;

            return myRetString;



        }

        /// <summary>
        /// The greedy \[.+\] spans from the first '[' to the last ']', and the first digit run
        /// inside becomes the segment. Example: "Child [12] HWND=[00A1]" matches "[12]
        /// HWND=[00A1]", giving "[12]". Text without brackets or digits gives "".
        /// </summary>
        public static string GetNumericNavString(TreeNode theNode)
        {
            string myRetString = "";

            string myNodeText = theNode.Text;
            Match myNavText = Regex.Match(myNodeText, @"\[.+\]");
            Match myNumberText = Regex.Match(myNavText.Value, @"[0-9]+");

            myRetString = myNumberText.Value;
            if (myRetString.Length > 0)
                myRetString = "[" + myRetString + "]";
            return myRetString;

        }
        /// <summary>
        /// Takes everything after the first "Text=", in any case, up to the end of the line and
        /// wraps it in brackets, so "HWND=00A1, Text=OK" gives "[OK]". An empty value gives "[]",
        /// and no "Text=" at all gives "".
        /// </summary>
        public static string GetAlphabeticNavString(TreeNode theNode)
        {
            string myRetString = "";

            string myNodeText = theNode.Text;
            Match myNavText = Regex.Match(myNodeText, @"Text=.*", RegexOptions.IgnoreCase);

            if (myNavText.Value.Length > 0)
                myRetString = "[" + myNavText.Value.Substring("Text=".Length) + "]";
            return myRetString;
        }





        /// <summary>
        /// Resolves a path like the one GetNavString builds. After the first "[]," marker, the
        /// first bracketed segment is a process key and each later one is a child index. Example:
        /// "[],[notepad],[0],[2]" finds a process by "notepad", then child 0 of its main window,
        /// then child 2 of that child. Returns IntPtr.Zero when the marker, the process segment or
        /// the process is missing.
        /// </summary>
        public static IntPtr NavigateToWindow(string myNavigationString)
        {

            char[] startDelimiter = { '[' };
            char[] endDelimiter = { ']', ',' };

            string myNavBeginDelimiter = @"[],";

            // Text before the marker is ignored; a string without "[]," anywhere yields
            // IntPtr.Zero.
            int myNavigationBeginPtr = myNavigationString.IndexOf(myNavBeginDelimiter);

            if (myNavigationBeginPtr < 0)
            {
                return IntPtr.Zero;
            }

            myNavigationString = myNavigationString.Substring(myNavigationBeginPtr + myNavBeginDelimiter.Length);

            myNavBeginDelimiter = @"[";
            myNavigationBeginPtr = myNavigationString.IndexOf(myNavBeginDelimiter);

            string myNavEndDelimiter = @"]";
            int myNavigationEndPtr = myNavigationString.IndexOf(myNavEndDelimiter);
            if (myNavigationBeginPtr < 0 || myNavigationEndPtr < 0)
            {
                return IntPtr.Zero;
            }
            // The key is the text strictly between the first '[' and the first ']' of the
            // remainder; the cut that follows leaves only the child segments for the loop.
            string myProcessMatchKey = myNavigationString.Substring(myNavigationBeginPtr + myNavBeginDelimiter.Length, myNavigationEndPtr - myNavigationBeginPtr - myNavBeginDelimiter.Length);

            // shorten string
            myNavigationString = myNavigationString.Substring(myNavigationEndPtr + myNavEndDelimiter.Length);

            // The key goes through the one-key FindProcess, so it is matched as a case-insensitive
            // regex on process name, then on title, taking the first match.
            Process myProcess = FindProcess(myProcessMatchKey);
            if (myProcess == null)
            {
                return IntPtr.Zero;
            }

            IntPtr myParentWindowHandle = myProcess.MainWindowHandle;

            // Each further bracketed segment is a child index under the current window. The walk
            // stops at the first missing bracket, empty or non-numeric segment or zero child handle
            // and returns the deepest window reached so far, so a partly wrong path still yields a
            // handle.
            for (; ; )
            {
                myNavBeginDelimiter = @"[";
                myNavigationBeginPtr = myNavigationString.IndexOf(myNavBeginDelimiter);

                myNavEndDelimiter = @"]";
                myNavigationEndPtr = myNavigationString.IndexOf(myNavEndDelimiter);


                if (myNavigationBeginPtr < 0 || myNavigationEndPtr < 0)
                {
                    return myParentWindowHandle;
                }

                string myChildMatchKey = myNavigationString.Substring(myNavigationBeginPtr + myNavBeginDelimiter.Length, myNavigationEndPtr - myNavigationBeginPtr - myNavBeginDelimiter.Length);

                // shorten string
                myNavigationString = myNavigationString.Substring(myNavigationEndPtr + myNavEndDelimiter.Length);

                if (myChildMatchKey.Length <= 0)
                    return myParentWindowHandle;

                // Segments here must be decimal numbers; an alphabetic segment such as one
                // produced by GetAlphabeticNavString ends the walk.
                uint myIndex;
                if (!UInt32.TryParse(myChildMatchKey, out myIndex))
                    return myParentWindowHandle;

                // Each step descends one level: the child found at myIndex becomes the parent for
                // the next segment.
                IntPtr myChildWindowHandle = (IntPtr)ExtDLL.GetChildWindowByIndex((uint)myParentWindowHandle, myIndex);
                if (myChildWindowHandle == IntPtr.Zero)
                    return myParentWindowHandle;



                myParentWindowHandle = myChildWindowHandle;

            }


        }
    }
}
