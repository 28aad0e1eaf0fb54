/*
 * Drives modal forms by polling. Run starts a WinForms timer and calls the action, which blocks in
 * a modal loop that still pumps timer ticks. Each tick hands the last visible open form to the
 * handler, once per form instance. Test parallelization is switched off at assembly level because
 * Application.OpenForms is shared by the whole process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DataTools.Tests
{
    /// <summary>
    /// Drives the forms that the code under test opens modally: each newly shown form is handed
    /// to the handler, which clicks through it. Message boxes are answered the same way.
    /// </summary>
    internal static class Ui
    {
        internal static List<string> Run(Action action, Action<Form> handler)
        {
            List<string> seen = new List<string>();
            HashSet<Form> handled = new HashSet<Form>();
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible);
                // HashSet.Add returns false for a form already handled, so no form is handed over
                // twice.
                if (form != null && handled.Add(form))
                {
                    seen.Add(form.GetType().Name + ": " + form.Text + " " + Texts(form));
                    // The timer is paused while the handler runs, so a tick inside a nested modal
                    // loop cannot re-enter it. The finally block restarts the timer even if the
                    // handler throws.
                    timer.Stop();
                    try { handler(form); } finally { timer.Start(); }
                }
            };
            timer.Start();
            try { action(); } finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        internal static string Texts(Control control)
        {
            // Recurses through all child controls, keeping only non-empty texts and joining them
            // with pipes.
            return string.Join("|", control.Controls.Cast<Control>().Select(c => c.Text + Texts(c)).Where(t => t.Length > 0));
        }

        internal static T Find<T>(Control root, string name) where T : Control
        {
            return (T)root.Controls.Find(name, true).First();
        }

        internal static void Click(Form form, string buttonText)
        {
            // Ampersands are stripped so that a mnemonic caption such as &Next still matches Next.
            All(form).OfType<Button>().First(b => b.Text.Replace("&", "") == buttonText).PerformClick();
        }

        internal static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c)) yield return d;
            }
        }
    }
}
