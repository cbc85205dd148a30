namespace QUALARO;

partial class QUALARO_Form {
    /// <summary>
    ///  Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    ///  Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    ///  Required method for Designer support - do not modify
    ///  the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager( typeof( QUALARO_Form ) );
        this.T_Display = new System.Windows.Forms.TextBox();
        this.L_Display = new System.Windows.Forms.Label();
        ((System.ComponentModel.ISupportInitialize)(this.TW_SIZE)).BeginInit();
        this.SuspendLayout();
        // 
        // toolTip_STD_APP_1
        // 
        this.toolTip_STD_APP_1.SetToolTip( this.TW_SIZE, "Select Size of Form\r\nRight Click Select Number of Sizes" );
        // 
        // toolTip_STD_APP_2
        // 
        this.toolTip_STD_APP_2.SetToolTip( this.TW_SIZE, "Number of Sizes Configurable in Configuration File" );
        this.toolTip_STD_APP_2.SetToolTip( this.B_SIZE, "Different Sizes Can Be Saved" );
        this.toolTip_STD_APP_1.SetToolTip( this.B_SIZE, "Save Size and Location of Form\r\nRight Click Toggle Scroll Bars ON/OFF" );
        // 
        // T_Display
        // 
        this.T_Display.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
        this.T_Display.Location = new System.Drawing.Point( 13, 47 );
        this.T_Display.Multiline = true;
        this.T_Display.Name = "T_Display";
        this.T_Display.Size = new System.Drawing.Size( 528, 124 );
        this.T_Display.TabIndex = 30;
        this.toolTip_STD_APP_2.SetToolTip( this.T_Display, "Message Display\r\nESC to Clear\r\nRight Click to Clear\r\n" );
        this.toolTip_STD_APP_1.SetToolTip( this.T_Display, "Messsage Display" );
        this.T_Display.KeyUp += new System.Windows.Forms.KeyEventHandler( this.T_Display_KeyUp );
        this.T_Display.MouseUp += new System.Windows.Forms.MouseEventHandler( this.T_Display_MouseUp );
        // 
        // L_Display
        // 
        this.L_Display.AutoSize = true;
        this.L_Display.Location = new System.Drawing.Point( 13, 28 );
        this.L_Display.Name = "L_Display";
        this.L_Display.Size = new System.Drawing.Size( 44, 13 );
        this.L_Display.TabIndex = 31;
        this.L_Display.Text = "Display:";
        // 
        // QUALARO_Form
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size( 553, 196 );
        this.Controls.Add( this.L_Display );
        this.Controls.Add( this.T_Display );
        this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
        this.Name = "QUALARO_Form";
        this.Tag = "";
        this.Text = "QUALARO";
        this.toolTipBasicApp1.SetToolTip( this, "Basic App" );
        this.toolTipBasicForm1.SetToolTip( this, "Basic Form" );
        this.FormClosing += new System.Windows.Forms.FormClosingEventHandler( this.QUALARO_Form_FormClosing );
        this.Load += new System.EventHandler( this.QUALARO_Form_Load );
        this.Controls.SetChildIndex( this.TW_SIZE, 0 );
        this.Controls.SetChildIndex( this.B_SIZE, 0 );
        this.Controls.SetChildIndex( this.T_Display, 0 );
        this.Controls.SetChildIndex( this.L_Display, 0 );
        ((System.ComponentModel.ISupportInitialize)(this.TW_SIZE)).EndInit();
        this.ResumeLayout( false );
        this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox T_Display;
    private System.Windows.Forms.Label L_Display;
}
