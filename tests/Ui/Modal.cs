using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Tests.Ui
{
    /// <summary>
    /// Runs code that opens modal windows. Timers hand each new window to the handler once; a
    /// message box is then recorded as "caption|text" and closed, any other window is closed by
    /// the handler (or by the timeout).
    /// </summary>
    public static class Modal
    {
        public static List<string> Run(Action action, Action<Form> handle = null, int timeoutMs = 10000)
        {
            var messages = new List<string>();
            var handled = new HashSet<Form>(Application.OpenForms.Cast<Form>());
            var started = DateTime.Now;
            // Two timers: a handler that opens a message box blocks its own timer until it returns.
            var boxes = new Timer { Interval = 50 };
            var windows = new Timer { Interval = 50 };
            EventHandler tick = (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => !handled.Contains(f)).ToArray())
                {
                    FieldInfo text = form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                    if ((text != null) != (s == boxes))
                    {
                        continue;
                    }

                    handled.Add(form);
                    handle?.Invoke(form);
                    if (text != null)
                    {
                        messages.Add(form.Text + "|" + text.GetValue(form));
                        form.Close();
                    }
                }

                if ((DateTime.Now - started).TotalMilliseconds > timeoutMs)
                {
                    Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList().ForEach(f => f.Close());
                }
            };
            boxes.Tick += tick;
            windows.Tick += tick;
            boxes.Start();
            windows.Start();
            try
            {
                action();
            }
            finally
            {
                boxes.Dispose();
                windows.Dispose();
            }

            return messages;
        }

        public static T Find<T>(Control parent, string name) where T : Control => (T)parent.Controls.Find(name, true).Single();

        public static void Click(Control parent, string name) => Find<System.Windows.Forms.Button>(parent, name).PerformClick();
    }
}
