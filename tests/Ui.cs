using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using at.zenterix.uwwtd2008.components;

namespace at.zenterix.uwwtd2008.tests
{
    /// <summary>
    /// Drives the program's windows as a user would: reads a screen's controls, clicks, and
    /// answers the message boxes a step shows.
    /// </summary>
    static class Ui
    {
        const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

        public static UWWTD2008MainForm Start()
        {
            UWWTD2008MainForm form = new UWWTD2008MainForm();
            form.Show();
            Application.DoEvents();
            return form;
        }

        /// <summary>
        /// Opens the main window with period 1 current and shows the screen that the given
        /// button of the data screen opens.
        /// </summary>
        public static UWWTD2008MainForm StartOnDataScreen(string button)
        {
            UWWTDBaseCtrl.CurrentRep = at.zenterix.uwwtd2008.Items.ReportPeriod.LoadReportPeriod(1);
            UWWTD2008MainForm form = Start();
            Click(Content(form), "butData");
            Click(Content(form), button);
            return form;
        }

        public static UWWTDBaseCtrl Content(UWWTD2008MainForm form)
        {
            return (UWWTDBaseCtrl)Get<object>(form.getSplitterPanel(), "content");
        }

        public static T Get<T>(object o, string field)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, Any);
                if (f != null) return (T)f.GetValue(o);
            }
            throw new ArgumentException(field);
        }

        public static void Click(object o, string field)
        {
            object c = Get<object>(o, field);
            LinkLabel link = c as LinkLabel;
            if (link != null)
                typeof(LinkLabel).GetMethod("OnLinkClicked", Any).Invoke(link, new object[] { new LinkLabelLinkClickedEventArgs(link.Links.Count > 0 ? link.Links[0] : null) });
            else if (c is ToolStripItem)
                ((ToolStripItem)c).PerformClick();
            else
                ((Button)c).PerformClick();
        }

        /// <summary>
        /// Enters the text in the control and writes it to the data it is bound to, as leaving the
        /// control does.
        /// </summary>
        public static void Type(object screen, string field, string text)
        {
            Control c = Get<Control>(screen, field);
            c.Text = text;
            foreach (Binding b in c.DataBindings) b.WriteValue();
        }

        /// <summary>
        /// Selects the value in the combo box and writes it to the data it is bound to.
        /// </summary>
        public static void Choose(object screen, string field, object value)
        {
            ComboBox c = Get<ComboBox>(screen, field);
            c.SelectedValue = value;
            foreach (Binding b in c.DataBindings) b.WriteValue();
        }

        /// <summary>
        /// Runs the step and answers every message box it shows with the given button; returns
        /// the boxes' texts (of a result dialog, its log).
        /// </summary>
        public static List<string> Messages(Action step, DialogResult answer = DialogResult.OK)
        {
            List<string> texts = new List<string>();
            Timer timer = new Timer();
            timer.Interval = 50;
            timer.Tick += delegate
            {
                foreach (Form f in Application.OpenForms)
                {
                    FieldInfo text = f.GetType().GetField("msgbox_text", Any);
                    if (f.Visible && f.Modal)
                    {
                        texts.Add(text != null ? (string)text.GetValue(f) : Get<TextBox>(f, "txtLog").Text);
                        f.DialogResult = answer;
                        break;
                    }
                }
            };
            timer.Start();
            try
            {
                step();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return texts;
        }
    }
}
