/*
 * Builds the program's common window: a Tools menu, a size trackbar with a Size button, and a
 * three-part status strip, all laid out in the constructor. On Load it reads the [Form] section
 * through Globals.ConfigFile. Sizes sets the trackbar's range, Size picks the current size, and
 * the bounds saved as Size.N move the form before the Load event runs. Scrolling the trackbar
 * applies the bounds of the new size, and a click on Size saves the current bounds under it. A
 * right click rereads the file (on the trackbar) or toggles scrolling (on Size).
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BASIC_APP;
using CONV_LIB;
using GLOBALS;

namespace STD_APP
{
    /// <summary>
    /// The standard form of the program: a Tools menu, the form sizes (TW_SIZE selects one, B_SIZE
    /// saves the form's bounds under it, both kept in the [Form] section of the configuration
    /// file) and a status strip for the function, status and error of each action.
    /// </summary>
    public class StdApp : BasicApp
    {
        private const string C_Section_Form = "Form";
        /// <summary>
        /// Used as the number of sizes when Sizes is missing or is not a whole number.
        /// </summary>
        private const int    C_Default_Sizes = 3;

        protected ToolStripMenuItem MI_MainMenu_Tools = new ToolStripMenuItem("Tools");
        protected TrackBar TW_SIZE = new TrackBar();
        protected Button   B_SIZE  = new Button();
        protected ToolTip  toolTip_STD_APP_1 = new ToolTip();
        protected ToolTip  toolTip_STD_APP_2 = new ToolTip();
        protected string[] m_Command_Line_Args = new string[0];

        private MenuStrip            m_MainMenu   = new MenuStrip();
        private StatusStrip          m_StatusBar  = new StatusStrip();
        private ToolStripStatusLabel m_Function   = new ToolStripStatusLabel();
        private ToolStripStatusLabel m_Status     = new ToolStripStatusLabel();
        private ToolStripStatusLabel m_Error      = new ToolStripStatusLabel();

        public StdApp()
        {
            m_MainMenu.Items.Add(MI_MainMenu_Tools);
            MainMenuStrip = m_MainMenu;

            TW_SIZE.AutoSize = false;
            TW_SIZE.TickStyle = TickStyle.None;
            // Sizes are counted from 1, so each trackbar value N matches a key Size.N.
            TW_SIZE.Minimum = 1;
            // Placed from the client width at construction. The right anchor then keeps it the
            // same distance from the right edge as the form resizes.
            TW_SIZE.Bounds = new Rectangle(ClientSize.Width - 160, 24, 100, 22);
            TW_SIZE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            TW_SIZE.Scroll += TW_SIZE_Scroll;
            TW_SIZE.MouseUp += TW_SIZE_MouseUp;

            B_SIZE.Text = "Size";
            B_SIZE.Bounds = new Rectangle(ClientSize.Width - 55, 24, 45, 21);
            B_SIZE.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            B_SIZE.Click += B_SIZE_Click;
            B_SIZE.MouseUp += B_SIZE_MouseUp;

            m_StatusBar.Items.AddRange(new ToolStripItem[] { m_Function, m_Status, m_Error });

            Controls.Add(TW_SIZE);
            Controls.Add(B_SIZE);
            Controls.Add(m_StatusBar);
            Controls.Add(m_MainMenu);
        }

        /// <summary>
        /// Keeps the command line for the form's Load.
        /// </summary>
        protected void Process_Command_Line(string[] theArgs)
        {
            m_Command_Line_Args = theArgs;
        }

        protected void DisplayFunction(string theFunctionName)
        {
            m_Function.Text = theFunctionName;
        }

        protected void DisplayStatusError(string theStatus, string theError)
        {
            m_Status.Text = theStatus;
            m_Error.Text  = theError;
        }

        protected override void OnLoad(EventArgs e)
        {
            Load_Sizes();
            // Load_Sizes must run first so the clamp uses the configured Maximum. With Sizes=2 and
            // Size=5 the value becomes 2, and a missing Size gives 1.
            TW_SIZE.Value = Math.Max(TW_SIZE.Minimum, Math.Min(TW_SIZE.Maximum,
                            Conv.StringToInt32(Globals.ConfigFile.GetParameter(C_Section_Form, "Size"), 1)));
            Select_Size();
            // Called last, so handlers of the Load event see the form already at its saved bounds.
            base.OnLoad(e);
        }

        private void Load_Sizes()
        {
            // Math.Max keeps Maximum at or above the Minimum of 1, so Sizes=0 or a negative count
            // still leaves one size.
            TW_SIZE.Maximum = Math.Max(1, Conv.StringToInt32(Globals.ConfigFile.GetParameter(C_Section_Form, "Sizes"), C_Default_Sizes));
        }

        /// <summary>
        /// Takes the bounds saved as Size.N of the selected size, where there are any.
        /// </summary>
        private void Select_Size()
        {
            string[] theBounds = Globals.ConfigFile.GetParameter(C_Section_Form, $"Size.{TW_SIZE.Value}").Split(',');
            // A missing key gives "", which splits into one element, so the form keeps its bounds.
            // Any count other than four is ignored the same way.
            if (theBounds.Length != 4)
                return;
            StartPosition = FormStartPosition.Manual;
            // A part that is not a whole number falls back to the form's current edge or size, so
            // "10,x,600,300" keeps the present Top.
            Bounds = new Rectangle(Conv.StringToInt32(theBounds[0], Left),  Conv.StringToInt32(theBounds[1], Top),
                                   Conv.StringToInt32(theBounds[2], Width), Conv.StringToInt32(theBounds[3], Height));
        }

        private void TW_SIZE_Scroll(object sender, EventArgs e)
        {
            Select_Size();
        }

        private void TW_SIZE_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Right)
                return;
            // The buffer is dropped first so that Load_Sizes reads Sizes from disk rather than the
            // cached lines.
            Globals.ConfigFile.Buffer_Dirty();
            Load_Sizes();
        }

        private void B_SIZE_Click(object sender, EventArgs e)
        {
            // Each SetParameter writes the file at once. The selected size is stored so the next
            // Load starts with it, and its bounds are stored as Left,Top,Width,Height for
            // Select_Size to parse.
            Globals.ConfigFile.SetParameter(C_Section_Form, "Size", TW_SIZE.Value.ToString());
            Globals.ConfigFile.SetParameter(C_Section_Form, $"Size.{TW_SIZE.Value}", $"{Left},{Top},{Width},{Height}");
        }

        private void B_SIZE_MouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
                AutoScroll = !AutoScroll;
        }
    }
}
