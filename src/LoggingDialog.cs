/*
 * Turns a LoggingClass into one text: a header, one tab-separated row per counter in the order the
 * counters were created, a blank line, then every log line. The fixed-width font without word wrap
 * keeps the columns aligned.
 */
using System;
using System.Text;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.Items;

namespace at.zenterix.uwwtd2008
{
    /// <summary>
    /// Shows the result of an import or export: the success and failure count of each table and
    /// special counter, then the log lines.
    /// </summary>
    public class LoggingDialog : Form
    {
        private TextBox txtLog;
        private Button butClose;

        public LoggingDialog()
        {
            InitializeComponent();
        }

        public void setLog(string title, LoggingClass log)
        {
            Text = title;
            // Lines end with CR LF, which the multiline text box needs to break them.
            StringBuilder text = new StringBuilder("Table\tSuccess\tFailed\r\n");
            foreach (LoggingCounter counter in log.Counters)
            {
                text.Append(counter.Name + "\t" + counter.SuccessCount + "\t" + counter.FailedCount + "\r\n");
            }
            text.Append("\r\n");
            foreach (string line in log.Lines)
            {
                text.Append(line + "\r\n");
            }
            txtLog.Text = text.ToString();
        }

        private void InitializeComponent()
        {
            this.txtLog = new System.Windows.Forms.TextBox();
            this.butClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtLog
            // 
            this.txtLog.Font = new System.Drawing.Font("Courier New", 9F);
            this.txtLog.Location = new System.Drawing.Point(12, 12);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLog.Size = new System.Drawing.Size(760, 500);
            this.txtLog.TabIndex = 1;
            this.txtLog.WordWrap = false;
            // 
            // butClose
            // 
            this.butClose.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.butClose.Location = new System.Drawing.Point(697, 524);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 25);
            this.butClose.TabIndex = 0;
            this.butClose.Text = "Close";
            // 
            // LoggingDialog
            // 
            this.AcceptButton = this.butClose;
            this.ClientSize = new System.Drawing.Size(784, 561);
            this.Controls.Add(this.txtLog);
            this.Controls.Add(this.butClose);
            this.Name = "LoggingDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
