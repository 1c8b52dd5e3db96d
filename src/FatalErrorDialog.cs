/*
 * Shows a failure text in a read-only text box with scroll bars; the Close button, also the accept
 * button, ends the dialog with OK.
 */
using System;
using System.Windows.Forms;

namespace at.zenterix.uwwtd2008
{
    /// <summary>
    /// Shows the text of a failure that ended the program.
    /// </summary>
    public class FatalErrorDialog : Form
    {
        private TextBox txtMessage;
        private Button butClose;

        public FatalErrorDialog()
        {
            InitializeComponent();
        }

        public void setErrorMessage(string text)
        {
            txtMessage.Text = text;
        }

        private void InitializeComponent()
        {
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.butClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtMessage
            // 
            this.txtMessage.Location = new System.Drawing.Point(12, 12);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ReadOnly = true;
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtMessage.Size = new System.Drawing.Size(560, 300);
            // 
            // butClose
            // 
            this.butClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butClose.Location = new System.Drawing.Point(497, 324);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 25);
            this.butClose.Text = "Close";
            // 
            // FatalErrorDialog
            // 
            this.AcceptButton = this.butClose;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.butClose);
            this.Name = "FatalErrorDialog";
            this.Text = "UWWTD 2008 - Fatal Error";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
