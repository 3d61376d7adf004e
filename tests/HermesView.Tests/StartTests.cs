using System;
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
                Assert.True(app.UI(() => app.Form.c.Visible));
                // The binning of 5 set at start makes the camera send 16-bit data once applied.
                Assert.True(App.WaitFor(() => app.Form.bp.ok.Is16Bit()));
            }
        }
    }
}
