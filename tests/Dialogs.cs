using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace outlook2jira.Tests
{
    /// <summary>
    /// Answers the message boxes that the code under test shows (a MessageBox under Xvfb would wait
    /// for a click) and records their titles and texts.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Shown = new List<string>();
        public DialogResult Answer = DialogResult.OK;
        private readonly Timer _timer = new Timer { Interval = 50 };

        public Dialogs()
        {
            _timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                {
                    if (f.GetType().Name != "MessageBoxForm" || !f.Visible) continue;
                    string text = (string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    Shown.Add(f.Text + ": " + text);
                    var buttons = (Button[])f.GetType().GetField("buttons", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f);
                    // Mono's message box buttons carry other DialogResults than their captions: match the caption
                    (buttons.FirstOrDefault(b => b != null && b.Text == Answer.ToString()) ?? buttons.First(b => b != null)).PerformClick();
                }
            };
            _timer.Start();
        }

        public string All => string.Join("\n", Shown);

        public void Dispose() => _timer.Dispose();
    }
}
