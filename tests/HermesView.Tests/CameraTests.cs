/*
 * Checks how settings reach the camera object app.Form.bp.ok and how faults are handled. The
 * background test compares frame sums with and without subtraction. The settings and gate tests
 * set controls and read back labels, clamped values and ok's counters. The trigger tests select
 * the second sync input entry and follow the GUIState through the waiting states. The fault tests
 * put an error code and a call name in HERMES_STUB_ERROR and HERMES_STUB_ERROR_AT, then check the
 * message shown and whether the program stays open.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HermesView.Tests
{
    /// <summary>Background, camera settings, gating, external trigger and faults during a run.</summary>
    public class CameraTests
    {
        /// <summary>
        /// Reads a label's text through app.UI.
        /// </summary>
        static string Text(App app, string label)
        {
            return app.UI(() => app.Get<Label>(label).Text);
        }

        [Fact]
        public void ABackgroundFrameIsTakenAndSubtracted()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Set("nFramesNorm", "Value", 4m);
                // OK answers the message the background button shows first, whose text is checked
                // below.
                app.Dialogs.Queue("OK");
                app.Call("bLoadBG_Click");
                Assert.True(App.WaitFor(() => app.Form.bp.bufl.l.Count == 4 && app.Form.State == GUIState.Display));
                Assert.Contains("store a background frame", app.Dialogs.Messages[0]);
                // Sums all counts of the four frames, widening each value to long.
                long plain = app.Form.bp.bufl.l.Sum(f => f.Sum(v => (long)v));
                Assert.True(app.UI(() => app.Get<CheckBox>("cbBGSubt").Enabled));

                app.Set("cbBGSubt", "Checked", true);
                app.Snap(4);
                long subtracted = app.Form.bp.bufl.l.Sum(f => f.Sum(v => (long)v));
                // With the background taken off, the same kind of snap must total under half as
                // many counts.
                Assert.True(subtracted < plain / 2, subtracted + " of " + plain);
            }
        }

        [Fact]
        public void CameraSettingsReachTheCameraAndTheLabelsFollow()
        {
            using (var app = new App())
            {
                // 19,230.77 frames/s is 1,000,000 / 52 µs for one counter.
                Assert.True(App.WaitFor(() => Text(app, "lFrameRate") == "Frame rate: 19,230.77 frames/s"));
                app.Set("cbCounter2", "Checked", true);
                Assert.True(App.WaitFor(() => app.Form.bp.ok.Ncounters == 2));
                // A second counter doubles the frame time to 104 µs, and 1,000,000 / 104 =
                // 9,615.38 frames/s.
                Assert.True(App.WaitFor(() => Text(app, "lFrameRate") == "Frame rate: 9,615.38 frames/s"));
                Assert.Equal("Total frame time: 104.00 \u03bcs", Text(app, "lTotFrame"));
                app.Set("cbCounter2", "Checked", false);
                app.Set("cbHalfArray", "Checked", true);
                // Half array has 1024 pixels, and unticking Counter 2 leaves one counter.
                Assert.True(App.WaitFor(() => app.Form.bp.ok.Npixels == 1024 && app.Form.bp.ok.Ncounters == 1));
                app.Set("cbHalfArray", "Checked", false);
                app.Set("cbSubarray", "Checked", true);
                app.Set("udRows", "Value", 4m);
                app.Set("cbForce8bit", "Checked", true);
                app.Snap(2);
                // Four rows of 32 pixels give 128 pixels a frame.
                Assert.All(app.Form.bp.bufl.l, f => Assert.Equal(128, f.Length));
                Assert.False(app.Form.bp.bufl.Im16Bit);

                app.Set("hbHoldoff", "Value", 100);
                // The scroll handler is called with EndScroll, and the label counts 5 ns a step,
                // so 100 reads 500 ns.
                app.Call("hbHoldoff_Scroll", new ScrollEventArgs(ScrollEventType.EndScroll, 100));
                Assert.Equal("500 ns", Text(app, "lHoldoff"));

                app.Set("cbSyncOut", "Checked", true);
                Assert.True(App.WaitFor(() => Text(app, "lSyncFreq") == "Freq: 694.444 kHz"));
                app.Set("rbGateClock", "Checked", true);
                // With the gate clock chosen, the sync label shows a fixed frequency instead of
                // the computed one.
                Assert.True(App.WaitFor(() => Text(app, "lSyncFreq") == " Freq. 50 MHz"));
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
            }
        }

        [Fact]
        public void GatesReachTheCameraWithinTheirLimits()
        {
            using (var app = new App())
            {
                // Width1 is set to 40 while only gate 1 is on, so turning on the dual gate then
                // has to trim it.
                app.Set("cbGate1En", "Checked", true);
                app.Set("udLen1", "Value", 40m);
                app.Set("cbGate1En", "Checked", false);
                app.Set("cbGate2En", "Checked", true);
                // The dual gate must end within 400: shift + 10 x Width1 + Gap1 = 0 + 400 + 100
                // puts Width1 back to 10 and the shift to 200.
                Assert.Equal(10m, app.UI(() => app.Get<NumericUpDown>("udLen1").Value));
                Assert.Equal(200m, app.UI(() => app.Get<NumericUpDown>("udShift1").Value));
                // Width1 + Width2 + Gap1/10 may not pass 90: 10 + 85 + 10 cuts Width2 to 70.
                app.Set("udLen2", "Value", 85m);
                Assert.Equal(70m, app.UI(() => app.Get<NumericUpDown>("udLen2").Value));
                // The label counts 0.2 ns a unit: 70 x 0.2 = 14.00 ns.
                Assert.Equal("Width2 % = 14.00 ns", Text(app, "lLength2"));
                app.Set("udLen2", "Value", 20m);
                app.Set("cbGate2En", "Checked", false);
                app.Set("cbGate3En", "Checked", true);
                // With Width1 10, Width2 20 and Gap1 100, a Width3 of 60 already totals 10 + 20 +
                // 10 + 60 = 100. The form therefore trims the values until the triple-gate sum is
                // exactly 90.
                app.Set("udLen3", "Value", 60m);
                Func<string, decimal> value = name => app.UI(() => app.Get<NumericUpDown>(name).Value);
                Assert.Equal(90m, value("udLen1") + value("udLen2") + value("udGap1") / 10 + value("udLen3") + value("udGap2") / 10);
                app.Set("cbGate3En", "Checked", false);

                app.Set("cbCoarseGate1", "Checked", true);
                app.Set("udCoarseGateStop1", "Value", 500m);
                app.Set("udCoarseGateStart1", "Value", 300m);
                // The start stays below the stop, and the stop above the start.
                Assert.Equal(499m, app.UI(() => app.Get<NumericUpDown>("udCoarseGateStart1").Maximum));
                Assert.Equal(301m, app.UI(() => app.Get<NumericUpDown>("udCoarseGateStop1").Minimum));
                // Coarse gate units are 10 ns, so 300 reads 3.00 µs and 500 reads 5.00 µs.
                Assert.Equal("Start1 = 3.00 \u03bcs", Text(app, "lCoarseStart1"));
                Assert.Equal("Stop1 = 5.00 \u03bcs", Text(app, "lCoarseStop1"));
                // The pause lets the last changes reach the camera object before its error code is
                // read.
                System.Threading.Thread.Sleep(200);
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
            }
        }

        [Fact]
        public void ExternalTriggerStartsTheSnapAndASecondClickCancelsTheWait()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                // Index 1 of the sync input list makes the snap wait for a trigger, as the next
                // states show.
                app.Set("comboSyncIn", "SelectedIndex", 1);
                app.Set("nFramesNorm", "Value", 3m);
                app.Call("bSnap_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.SnapWaitTrigger));
                // No frames are kept while waiting, and the trigger then yields the three
                // requested frames.
                Assert.Empty(app.Form.bp.bufl.l);
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display && app.Form.bp.bufl.l.Count == 3));

                // OK answers a message raised during this second snap or its cancel.
                app.Dialogs.Queue("OK");
                app.Call("bSnap_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.SnapWaitTrigger));
                app.Call("bSnap_Click");
                Assert.True(App.WaitFor(() => app.Form.State != GUIState.SnapWaitTrigger && app.Form.State != GUIState.StopWaitTrigger));
                // 1.5 s later, the cancelled snap still hasn't been triggered or shown.
                System.Threading.Thread.Sleep(1500);
                Assert.NotEqual(GUIState.SnapTriggered, app.Form.State);
                Assert.NotEqual(GUIState.Display, app.Form.State);
            }
        }

        [Fact]
        public void ExternalTriggerStartsTheRecording()
        {
            string name = Path.Combine(App.Folder, "contacq");
            using (var app = new App())
            {
                File.Delete(name + ".hrm");
                app.Set("comboSyncIn", "SelectedIndex", 1);
                app.Dialogs.Queue("Save");
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.ContAcqWaitTrigger));
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.ContAcq));
                // Reaching ContAcq only after ContAcqWaitTrigger, with the file growing past
                // 50,000 bytes, shows that the trigger started the recording.
                Assert.True(App.WaitFor(() => new FileInfo(name + ".hrm").Length > 50000));
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Form.State != GUIState.ContAcq));
            }
        }

        [Fact]
        public void ALightWarningDuringLiveCanBeReset()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Live));
                // Yes answers the warning raised when the live frame read returns the error set
                // just below.
                app.Dialogs.Queue("Yes");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-16");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", "HermesLiveGetImg");
                Assert.True(App.WaitFor(() => app.Dialogs.Messages.Count == 1 && app.Form.State == GUIState.Idle_afterLive));
                Assert.Contains("Too much light", app.Dialogs.Messages[0]);
                // The error code is back to 0, and live can be started again without the program
                // closing.
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Live));
                Assert.True(app.LiveFramesArrive());
                Assert.False(app.Closed);
            }
        }

        [Fact]
        public void AMemoryOverflowStopsTheRecording()
        {
            using (var app = new App())
            {
                File.Delete(Path.Combine(App.Folder, "contacq.hrm"));
                app.Dialogs.Queue("Save", "OK");
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.ContAcq));
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-18");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", "HermesContAcqToFileGetMemory");
                // The failure text lists the message count, state and error code to show where the
                // wait stopped.
                Assert.True(App.WaitFor(() => app.Dialogs.Messages.Count == 1 && app.Form.State == GUIState.Idle), app.Dialogs.Messages.Count + " " + app.Form.State + " " + app.Form.bp.ok.ErrorCode);
                Assert.Contains("internal memory got full", app.Dialogs.Messages[0]);
                // After this fault the recording flag is cleared and the program stays open.
                Assert.False(app.Form.bp.bitargs.ContAcqInProgress);
                Assert.False(app.Closed);
            }
        }

        [Fact]
        public void OtherFaultsDuringARunCloseTheProgram()
        {
            using (var app = new App())
            {
                app.Dialogs.Queue("OK");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-5");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", "HermesSnapAcquire");
                app.Call("bSnap_Click");
                // Unlike the light and memory faults, this error ends the program after its
                // message.
                Assert.True(App.WaitFor(() => app.Closed));
                Assert.Contains("Communication error", app.Dialogs.Messages[0]);
            }
        }
    }
}
