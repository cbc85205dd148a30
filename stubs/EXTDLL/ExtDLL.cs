// STAND-IN for the native Windows helper for child windows (EXTDLL), which is not in these
// files and cannot be had here. It holds only the members that CTRL_LIB.Ctrl calls, and does
// their work on this process's own Windows Forms controls through Control.FromHandle; window
// handles pass as uint (under Mono a handle fits in 32 bits). A handle that names no control
// gives 0 or "".
using System;
using System.Windows.Forms;

namespace EXTDLL
{
    public class ExtDLL
    {
        private static Control FromHandle(uint theWindow)
        {
            return (theWindow == 0) ? null : Control.FromHandle((IntPtr)theWindow);
        }

        /// <summary>The index-th child window of the parent, or 0.</summary>
        public static uint GetChildWindowByIndex(uint theParent, uint theIndex)
        {
            Control myParent = FromHandle(theParent);
            if (myParent == null || theIndex >= myParent.Controls.Count)
                return 0;
            return (uint)myParent.Controls[(int)theIndex].Handle;
        }

        /// <summary>The first child window whose text holds the key, or 0.</summary>
        public static uint GetChildWindowByKey(uint theParent, string theKey)
        {
            Control myParent = FromHandle(theParent);
            if (myParent != null)
                foreach (Control myChild in myParent.Controls)
                    if (myChild.Text.Contains(theKey))
                        return (uint)myChild.Handle;
            return 0;
        }

        /// <summary>The window's text; the buffer and its length are the native call's.</summary>
        public static string CWnd_GetText(uint theWindow, uint theLength, string theBuffer)
        {
            Control myWindow = FromHandle(theWindow);
            return (myWindow == null) ? "" : myWindow.Text;
        }

        public static void CWnd_SetText(uint theWindow, string theText)
        {
            Control myWindow = FromHandle(theWindow);
            if (myWindow != null)
                myWindow.Text = theText;
        }
    }
}
