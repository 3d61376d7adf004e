using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HermesView.Tests
{
    /// <summary>
    /// Runs the real main form on its own STA thread with a message loop, as Program.Main does,
    /// against the stand-in camera. Handlers and controls are reached by name.
    /// </summary>
    public sealed class App : IDisposable
    {
        public HermesView Form;
        public Dialogs Dialogs = new Dialogs();
        private readonly Thread ui;
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <param name="replies">Answers queued for the dialogs that Load shows.</param>
        public App(string errorCode = null, string errorAt = null, params string[] replies)
        {
            Dialogs.Queue(replies);
            Directory.CreateDirectory(Folder);
            Environment.CurrentDirectory = Folder;
            Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", errorCode);
            Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", errorAt);
            var ready = new ManualResetEvent(false);
            ui = new Thread(() =>
            {
                Form = new HermesView();
                Form.Shown += (s, e) => ready.Set();
                Application.Run(Form);
                ready.Set();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.IsBackground = true;
            ui.Start();
            Assert.True(ready.WaitOne(60000), "the main form did not open");
        }

        /// <summary>The folder the save dialogs open in.</summary>
        public static readonly string Folder = Path.Combine(Path.GetTempPath(), "hermesview-tests");

        public bool Closed { get { return !ui.IsAlive; } }

        public T Get<T>(string name)
        {
            return (T)typeof(HermesView).GetField(name, All).GetValue(Form);
        }

        public void UI(Action a)
        {
            Form.Invoke(a);
        }

        public T UI<T>(Func<T> f)
        {
            return (T)Form.Invoke(f);
        }

        /// <summary>Calls a handler of the form on its thread, as a click would.</summary>
        public void Call(string handler, EventArgs e = null)
        {
            MethodInfo m = typeof(HermesView).GetMethod(handler, All);
            UI(() => m.Invoke(Form, new object[] { Form, e ?? EventArgs.Empty }));
        }

        /// <summary>Sets a property of a control on the form's thread; its events run as after a user's change.</summary>
        public void Set(string control, string property, object value)
        {
            object c = Get<object>(control);
            UI(() => c.GetType().GetProperty(property).SetValue(c, value));
        }

        /// <summary>Snaps frames with the Snap button and waits until the new frames are shown.</summary>
        public void Snap(int frames)
        {
            Set("nFramesNorm", "Value", (decimal)frames);
            int[] before = Form.bp.bufl.l.FirstOrDefault();
            Call("bSnap_Click");
            Assert.True(WaitFor(() => Form.bp.bufl.l.Count == frames && Form.bp.bufl.l[0] != before && Form.State == GUIState.Display));
        }

        /// <summary>True once the live buffer of counter 1 changes.</summary>
        public bool LiveFramesArrive()
        {
            string first = string.Join(",", Form.bp.liveb.l.Take(64));
            return WaitFor(() => string.Join(",", Form.bp.liveb.l.Take(64)) != first);
        }

        public static bool WaitFor(Func<bool> condition, int ms = 20000)
        {
            for (int t = 0; t < ms; t += 20)
            {
                if (condition())
                    return true;
                Thread.Sleep(20);
            }
            return condition();
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", null);
            Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", null);
            Dialogs.Dispose();
            if (!Closed)
            {
                try
                {
                    // The requests queued before Quit call back into the form, so it closes once
                    // Quit is current: a request left failing on the closed form repeats on every
                    // tick and drives the camera during the tests after this one.
                    Form.BeginInvoke(new Action(() =>
                    {
                        if (Form.bp != null)
                            Form.bp.SetViewMode(new BufferSettings(GUIState.Quit));
                    }));
                    FieldInfo current = typeof(BackgroundProcess).GetField("viewModeData", All);
                    WaitFor(() => Form.bp == null || ((BufferSettings)current.GetValue(Form.bp)).State == GUIState.Quit, 5000);
                    Form.BeginInvoke(new Action(() => Form.Close()));
                }
                catch (InvalidOperationException) { }
            }
            ui.Join(20000);
            // The background process stops on its next tick, before the next test's camera.
            Thread.Sleep(100);
        }
    }
}
