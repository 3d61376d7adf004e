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
    /// Answers the program's message boxes and file dialogs as a user would, in the order queued:
    /// a button's text for a message box, a file path for a save dialog. The texts of the message
    /// boxes answered are kept in Messages.
    /// </summary>
    public sealed class Dialogs : IDisposable
    {
        public readonly List<string> Messages = new List<string>();
        private readonly ConcurrentQueue<string> answers = new ConcurrentQueue<string>();
        private readonly System.Threading.Timer poll;
        private int busy;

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
                string reply;
                if (dialog == null || !answers.TryDequeue(out reply))
                    return;
                dialog.Invoke(new Action(() =>
                {
                    List<Control> all = Flatten(dialog).ToList();
                    ComboBox fileName = all.OfType<ComboBox>().LastOrDefault();
                    FieldInfo text = dialog.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    if (text != null)
                        Messages.Add((string)text.GetValue(dialog));
                    else if (fileName != null)
                    {
                        fileName.Text = reply;
                        reply = "Save";
                    }
                    all.OfType<Button>().First(b => b.Text.Replace("&", "") == reply).PerformClick();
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
