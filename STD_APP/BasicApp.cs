using System.Windows.Forms;

namespace BASIC_APP
{
    /// <summary>
    /// The most basic form of the program, with the tooltips that its forms use.
    /// </summary>
    public class BasicApp : Form
    {
        protected ToolTip toolTipBasicApp1  = new ToolTip();
        protected ToolTip toolTipBasicForm1 = new ToolTip();
    }
}
