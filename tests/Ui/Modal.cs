using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace Tests.Ui
{
    /// <summary>Every test that opens WinForms windows joins this collection, so they run one at a time.</summary>
    [CollectionDefinition("WinForms", DisableParallelization = true)]
    public class WinFormsCollection
    {
    }

    /// <summary>
    /// Runs code that opens modal windows: a timer hands each new window to a handler (which
    /// must close it), and closes message boxes itself, recording "caption|text".
    /// </summary>
    public static class Modal
    {
        public static List<string> Run(Action action, Func<Form, bool> handle = null, int timeoutMs = 10000)
        {
            var messages = new List<string>();
            var handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var started = DateTime.Now;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !handled.Contains(f)).ToArray())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if (text != null)
                    {
                        messages.Add(form.Text + "|" + text.GetValue(form));
                        handled.Add(form);
                        form.Close();
                    }
                    else if (handle == null || (DateTime.Now - started).TotalMilliseconds > timeoutMs)
                    {
                        handled.Add(form);
                        form.Close();
                    }
                    else if (handle(form))
                    {
                        handled.Add(form);
                    }
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Dispose();
            }

            return messages;
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        public static void Click(Control parent, string name) => Find<System.Windows.Forms.Button>(parent, name).PerformClick();
    }
}
