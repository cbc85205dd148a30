/*
 * A small Windows Forms dialog for editing one ID string. The caller sets ID, and optionally
 * DisplayOffset, before showing the form. On load, the text box is filled with ID and the form is
 * moved if an offset was given. Pressing Return in the text box copies the text back into ID and
 * closes the form. Closing it any other way leaves ID as it was.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BASIC_APP;
using GLOBALS;
using CONV_LIB;

namespace QUALARO
{
    public class Change_ID_Dialog : Form
    {
        public string ID
        {
            get
            {
                return m_ID;
            }
            set
            {
                m_ID = value;
            }
        }


        // PRIVATE VARIABLES ***************************************************************

        private string m_ID = "";

        /// <summary>
        /// Sentinel meaning "no offset set". Load compares against it, so a caller offset of
        /// exactly (-9999, -9999) is treated as unset.
        /// </summary>
        private static Point c_DefaultOffset = new Point(-9999, -9999); // NOTE: static is required for definition outside constructor

        // Defaults for OnLoad()
        private Point m_DisplayOffset = c_DefaultOffset;


        // PUBLIC PROPERTIES ***************************************************************
        public Point DisplayOffset
        {
            get
            {
                return m_DisplayOffset;
            }
            set
            {
                m_DisplayOffset = value;
            }
        }


        // CONSTRUCTOR *********************************************************************
        public Change_ID_Dialog()
        {
            InitializeComponent();
        } // end constructor



        #region EVENT HANDLERS **********

        // Key handler
        private void T_ID_KeyUp(object sender, KeyEventArgs e)
        {
            switch (e.KeyCode)
            { 
                case Keys.Return:
                    {
                        // Copied before Close so that the caller can read ID after the dialog
                        // ends. Any text, including empty, is accepted.
                        m_ID = T_ID.Text;
                        this.Close();
                        break;
                    }

            }// end switch on keycode
        }

        // OnLoad Handler
        private void Change_ID_Dialog_Load(object sender, EventArgs e)
        {
            // Otherwise the form keeps the start position chosen by Windows Forms.
            if (m_DisplayOffset != c_DefaultOffset) // set by process
                Location = m_DisplayOffset;

            T_ID.Text = m_ID;

        }
        #endregion EVENT HANDLERS




        #region DECLARATIONS FROM DESIGNER **********
        private System.Windows.Forms.TextBox T_ID;
        private System.Windows.Forms.Label L_ID;

        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Change_ID_Dialog));
            this.T_ID = new System.Windows.Forms.TextBox();
            this.L_ID = new System.Windows.Forms.Label();
            this.SuspendLayout();

            //
            // T_ID
            //
            this.T_ID.Location = new Point(31, 9);
            this.T_ID.Name = "T_ID";
            this.T_ID.Size = new System.Drawing.Size(100, 20);
            this.T_ID.TabIndex = 0;
            this.T_ID.KeyUp += new KeyEventHandler(this.T_ID_KeyUp);

            //
            // L_ID
            //
            this.L_ID.AutoSize = true;
            this.L_ID.Location = new Point(13, 13);
            this.L_ID.Name = "L_ID";
            this.L_ID.Size = new System.Drawing.Size(18, 13);
            this.L_ID.TabIndex = 1;
            this.L_ID.Text = "ID";

            //
            // Change_ID_Dialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new Size(235, 38);
            this.Controls.Add(this.L_ID);
            this.Controls.Add(this.T_ID);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Change_ID_Dialog";
            this.Text = "Change ID";
            this.Load += new System.EventHandler(this.Change_ID_Dialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion DECLARATIONS FROM DESIGNER
    } // end class definition
} // end package
