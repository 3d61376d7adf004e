/*
 * Starts the real form through App and checks what the start shows: the device details and first
 * labels, a message for each start error injected at HermesConstr, demo mode when it is accepted,
 * and a reset after the -16 error that leaves the camera working. Each reply answers the first
 * dialog that Load shows.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HermesView.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheCameraAndSendsTheFirstSettings()
        {
            using (var app = new App())
            {
                string device = app.UI(() => app.Get<Label>("lDevice").Text);
                Assert.Contains("firmware version: 2.10S", device);
                Assert.Contains("SDK  version: 1.05S", device);
                Assert.Contains("Camera serial: HSTUB-0001", device);
                Assert.Contains("Camera Unique ID: STUB-UID-00000001", device);
                Assert.Equal("300 ns", app.UI(() => app.Get<Label>("lHoldoff").Text));
                Assert.Equal("Width % = 2.00 ns", app.UI(() => app.Get<Label>("lLength1").Text));
                Assert.Equal("Counter 1", app.UI(() => app.Form.c.Text));
                // The Counter 1 control is visible and labelled by the time the form is first
                // shown.
                Assert.True(app.UI(() => app.Form.c.Visible));
                // The binning of 5 set at start makes the camera send 16-bit data once applied.
                Assert.True(App.WaitFor(() => app.Form.bp.ok.Is16Bit()));
            }
        }

        [Theory]
        [InlineData("-1", "No", "Do you want to start DEMO mode?")]
        [InlineData("-14", "OK", "Firmware not compatible.")]
        [InlineData("-4", "OK", "Problem with internal power supplies.")]
        [InlineData("-16", "No", "over-illumination protection has been triggered")]
        [InlineData("-19", "OK", "has been reset too many times")]
        public void AFaultyCameraAtStartIsExplainedAndEndsTheProgram(string code, string reply, string message)
        {
            // In each case the single reply ends the program, and the first message must explain
            // the error code.
            using (var app = new App(code, "HermesConstr", reply))
            {
                Assert.True(App.WaitFor(() => app.Closed));
                Assert.Contains(message, app.Dialogs.Messages[0]);
            }
        }

        [Fact]
        public void WithoutACameraDemoModeRuns()
        {
            // "Yes" to the demo question keeps the program running without a camera, and Live
            // still starts.
            using (var app = new App("-1", "HermesConstr", "Yes"))
            {
                Assert.True(app.Form.demo_mode);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Live));
                Assert.False(app.Closed);
            }
        }

        [Fact]
        public void TooMuchLightAtStartCanBeReset()
        {
            // "Yes" to the -16 message resets the camera, so ErrorCode reads 0 and live frames
            // arrive.
            using (var app = new App("-16", "HermesConstr", "Yes"))
            {
                Assert.Contains("Error Code: -16", app.Dialogs.Messages[0]);
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
                app.Set("cbForce8bit", "Checked", true);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Live));
                Assert.True(app.LiveFramesArrive());
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Idle_afterLive));
                // The camera works after the reset, so Close asks about the held frames.
                app.Snap(5);
                // Answering "No" to the unsaved-data question keeps the program open.
                app.Dialogs.Queue("No");
                app.Call("bClose_Click");
                Assert.Contains("The acquired data were not saved", app.Dialogs.Messages[1]);
                Assert.False(app.Closed);
            }
        }
    }
}
