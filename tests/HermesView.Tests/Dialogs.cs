using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

namespace HermesView.Tests
{
    /// <summary>
    /// Answers the program's message boxes and file dialogs as a user would, with the buttons
    /// named in the order queued. A save dialog keeps the name the program offers, in the current
    /// folder. The texts of the message boxes answered are kept in Messages.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly ConcurrentQueue<string> answers = new ConcurrentQueue<string>();
        private readonly System.Threading.Timer poll;
        private int busy;
        private Form seen;
        private DateTime seenAt;
        private bool answered;

        public Dialogs()
        {
            poll = new System.Threading.Timer(_ => Answer(), null, 50, 50);
        }

        public void Queue(params string[] replies)
        {
            foreach (string r in replies)
                answers.Enqueue(r);
        }

        public bool AllAnswered { get { return answers.IsEmpty; } }

        private void Answer()
        {
            if (answers.IsEmpty || Interlocked.Exchange(ref busy, 1) == 1)
                return;
            try
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && f.Visible);
                if (dialog != seen)
                {
                    seen = dialog;
                    seenAt = DateTime.Now;
                    answered = false;
                }
                // A user reads the dialog first; Mono's file dialog also deadlocks when closed
                // while its file view is still being filled. A dialog still closing after its
                // answer keeps the next answer for the next dialog.
                string reply;
                if (dialog == null || answered || DateTime.Now - seenAt < TimeSpan.FromMilliseconds(300) || !answers.TryDequeue(out reply))
                    return;
                answered = true;
                dialog.BeginInvoke(new Action(() =>
                {
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                        Messages.Add((string)text.GetValue(dialog));
                    Button button = Flatten(dialog).OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == reply);
                    if (button != null)
                        button.PerformClick();
                }));
            }
            catch (InvalidOperationException) { }
            finally
            {
                busy = 0;
            }
        }

        private static IEnumerable<Control> Flatten(Control c)
        {
            foreach (Control k in c.Controls)
            {
                yield return k;
                foreach (Control d in Flatten(k))
                    yield return d;
            }
        }

        public void Dispose()
        {
            poll.Dispose();
        }
    }
}
