/*
 * Checks the Counts vs Time window. Clicks on a counter window pick the pixel of each track, and
 * each checked track becomes one curve. The curve grows during live and, after a snap, holds that
 * pixel's value in every frame. The window's private graph field is read by reflection.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using ZedGraph;

namespace HermesView.Tests
{
    public class CountsTimeTests
    {
        static CurveList Curves(App app)
        {
            var graph = (ZedGraphControl)typeof(CountsTime_window).GetField("graph", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(app.Form.countsTime);
            return app.UI(() => graph.GraphPane.CurveList);
        }

        /// <summary>
        /// The mouse position x * zoom + 1, y * zoom + 1 falls inside pixel (x, y) of the zoomed
        /// picture.
        /// </summary>
        static void ClickPixel(App app, Counter_Window window, int x, int y)
        {
            app.UI(() => window.picture_MouseClick(window, new MouseEventArgs(MouseButtons.Left, 1, x * window.zoom + 1, y * window.zoom + 1, 0)));
        }

        [Fact]
        public void TrackedPixelsArePlottedLiveAndAfterASnap()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Set("cbCounter2", "Checked", true);
                app.Set("cbGraph", "Checked", true);
                CountsTime_window plot = app.Form.countsTime;
                Assert.Equal("Counts vs Time", app.UI(() => plot.Text));
                ClickPixel(app, app.Form.c, 3, 5);
                app.UI(() => plot.cbTrack2.Checked = true);
                ClickPixel(app, app.Form.c, 10, 20);
                app.UI(() => plot.cbTrack3.Checked = true);
                ClickPixel(app, app.Form.c2, 7, 7);
                // There is one entry per track: tracks 1 and 2 were picked on Counter 1's window
                // and track 3 on Counter 2's, and the other three stay 0.
                Assert.Equal(new[] { 1, 1, 2, 0, 0, 0 }, plot.counter);

                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => Curves(app).Count == 3 && Curves(app)[0].Points.Count > 5));
                int before = Curves(app)[2].Points.Count;
                // Points keep being added to the third curve while live runs.
                Assert.True(App.WaitFor(() => Curves(app)[2].Points.Count > before));

                // Unchecking a track drops its curve while live goes on.
                app.UI(() => plot.cbTrack2.Checked = false);
                Assert.True(App.WaitFor(() => Curves(app).Count == 2 && Curves(app)[0].Points.Count > 3));
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Idle_afterLive));

                app.Set("nFramesNorm", "Value", 20m);
                app.Call("bSnap_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Display && app.Form.bp.bufl.l.Count == 20));
                Assert.True(App.WaitFor(() => Curves(app).Count == 2 && Curves(app)[0].Points.Count == 20));
                BufferList buf = app.Form.bp.bufl;
                // Pixels are indexed row by row over 32 columns, so index = y * 32 + x.
                int p0 = plot.pixely[0] * 32 + plot.pixelx[0], p2 = plot.pixely[2] * 32 + plot.pixelx[2];
                Assert.Equal(buf.l.Select(f => (double)f[p0]), Enumerable.Range(0, 20).Select(i => Curves(app)[0].Points[i].Y));
                // Track 2 is off, so the second curve belongs to track 3 and reads counter 2's
                // frames.
                Assert.Equal(buf.l2.Select(f => (double)f[p2]), Enumerable.Range(0, 20).Select(i => Curves(app)[1].Points[i].Y));

                // In a 4-row sub-array with flipped rows, the clicked row is mirrored within the 4 rows.
                app.Set("cbSubarray", "Checked", true);
                app.Set("udRows", "Value", 4m);
                app.Set("cbFlipHoriz", "Checked", true);
                ClickPixel(app, app.Form.c, 1, 5);
                // Row 5 in a 4-row sub-array is row 1, and mirrored within rows 0 to 3 it becomes
                // 3 - 1 = 2.
                Assert.Equal(2, plot.pixely[plot.activeGraph]);
            }
        }
    }
}
