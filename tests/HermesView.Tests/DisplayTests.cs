/*
 * Checks the picture and the windows around it. A signature of the drawn bitmap is compared before
 * and after gamma, auto level, flip and rotation changes. FLIM snaps, saves and live accumulation
 * are checked on the FLIM window's curves. Saved settings are recalled in a second program run,
 * and closing with unsaved frames asks first. Private fields and handlers of the windows are
 * reached by reflection through Field and All.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace HermesView.Tests
{
    /// <summary>Display, FLIM, kept settings and closing.</summary>
    public class DisplayTests
    {
        /// <summary>
        /// Finds instance members of any visibility.
        /// </summary>
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static T Field<T>(object o, string name)
        {
            return (T)o.GetType().GetField(name, All).GetValue(o);
        }

        /// <summary>
        /// Takes the red value at a third of the width on every seventh row and joins them into a
        /// signature that changes when the picture is drawn differently.
        /// </summary>
        static string Picture(App app)
        {
            return app.UI(() =>
            {
                Bitmap b = app.Get<ImageProcessing>("imp").b;
                return string.Join(",", Enumerable.Range(0, b.Height / 7).Select(y => b.GetPixel(b.Width / 3, y * 7).R));
            });
        }

        [Fact]
        public void DisplayControlsRedrawTheFrames()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Snap(2);
                Counter_Window c = app.Form.c;
                Assert.True(App.WaitFor(() => Picture(app).Split(',').Distinct().Count() > 1));

                // The pixel under the mouse shows its counts.
                app.UI(() => c.GetType().GetMethod("picture_MouseMove", All).Invoke(c, new object[] { c, new MouseEventArgs(MouseButtons.None, 0, 5, 5, 0) }));
                string tip = app.UI(() => Field<ToolTip>(c, "toolTip1").GetToolTip(Field<Label>(c, "picture")));
                // The tooltip must be one of the counts in the first frame.
                Assert.Contains(tip, app.Form.bp.bufl.l[0].Select(v => v.ToString()));

                // Gamma: the colour bar and the picture follow the slider.
                Func<string> bar = () => app.UI(() => ((Bitmap)Field<PictureBox>(c, "pbLUT").BackgroundImage).GetPixel(5, 128).ToString());
                // Sets the gamma slider to 250 and runs its scroll handler, because setting Value
                // from code does not raise Scroll.
                Action drag = () => app.UI(() => { c.trackBar1.Value = 250; c.GetType().GetMethod("trackBar1_Scroll", All).Invoke(c, new object[] { c, EventArgs.Empty }); });
                string linear = bar(), before = Picture(app);
                drag();
                Assert.NotEqual(linear, bar());
                Assert.True(App.WaitFor(() => Picture(app) != before));

                // Auto BW level takes the frame's range; reset puts the full range back. Both put
                // the gamma, and with it the colour bar, back to linear.
                app.Set("cbEqualizer", "Checked", true);
                app.Call("cbEqualizer_Click");
                int[] frame = app.Form.bp.bufl.l[0];
                // The spin boxes must take the first frame's lowest and highest counts.
                Assert.True(App.WaitFor(() => app.UI(() => c.udMinValue.Value) == frame.Min() && app.UI(() => c.udMaxValue.Value) == frame.Max()));
                Assert.Equal(linear, bar());
                drag();
                app.Call("cbResetLevel_Click");
                // Reset returns 0 to 255, the full range of 8-bit data.
                Assert.True(App.WaitFor(() => app.UI(() => c.udMinValue.Value) == 0 && app.UI(() => c.udMaxValue.Value) == 255));
                Assert.Equal(linear, bar());

                // Flip X mirrors the picture; flipping back restores it.
                app.UI(() => app.Form.SendUpdateBitmapSettings());
                System.Threading.Thread.Sleep(300);
                before = Picture(app);
                app.Set("cbFlipHoriz", "Checked", true);
                Assert.True(App.WaitFor(() => Picture(app) != before));
                app.Set("cbFlipHoriz", "Checked", false);
                Assert.True(App.WaitFor(() => Picture(app) == before));

                // Rotation swaps the picture's axes and the window zooms to fit.
                Size size = app.UI(() => app.Get<ImageProcessing>("imp").b.Size);
                // Unticking rotate changes the bitmap size and leaves the bitmap taller than it is
                // wide.
                app.Set("cbRotate", "Checked", false);
                Assert.True(App.WaitFor(() => app.UI(() => app.Get<ImageProcessing>("imp").b.Size) != size));
                Assert.True(app.UI(() => app.Get<ImageProcessing>("imp").b.Height > app.Get<ImageProcessing>("imp").b.Width));
                int zoom = c.zoom;
                // Halving the window must lower the zoom so the picture fits.
                app.UI(() => c.Size = new Size(c.Width / 2, c.Height / 2));
                Assert.True(App.WaitFor(() => c.zoom < zoom));

                // Docked: moving Counter 1 takes the main window along.
                app.Set("cbDocked", "Checked", true);
                app.UI(() => c.Location = new Point(c.Location.X + 40, c.Location.Y + 30));
                // When docked, the main form's right edge meets Counter 1's left edge and both
                // tops line up.
                Assert.True(App.WaitFor(() => app.UI(() => app.Form.Location.X + app.Form.Width == c.Location.X && app.Form.Location.Y == c.Location.Y)));
            }
        }

        [Fact]
        public void FlimModeTracksPixelDecays()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Set("cbFLIM", "Checked", true);
                FLIM_window flim = app.Form.flim;
                Assert.Equal("FLIM preview", app.UI(() => flim.Text));
                Counter_Window c = app.Form.c;
                // Track 1 gets pixel 4, 6, and then track 2 gets pixel 20, 9.
                app.UI(() => c.picture_MouseClick(c, new MouseEventArgs(MouseButtons.Left, 1, 4 * c.zoom + 1, 6 * c.zoom + 1, 0)));
                app.UI(() => flim.cbTrack2.Checked = true);
                app.UI(() => c.picture_MouseClick(c, new MouseEventArgs(MouseButtons.Left, 1, 20 * c.zoom + 1, 9 * c.zoom + 1, 0)));

                // Two frames of ten steps: every step a frame, and the decay of each tracked pixel.
                app.Set("nFramesNorm", "Value", 2m);
                app.Call("bSnap_Click");
                // Two frames of ten steps fill 20 buffers.
                Assert.True(App.WaitFor(() => app.Form.bp.bufl.l.Count == 20 && app.Form.State == GUIState.Display));
                var graph = Field<ZedGraphControl>(flim, "graph");
                Func<CurveList> curves = () => app.UI(() => graph.GraphPane.CurveList);
                Assert.True(App.WaitFor(() => curves().Count == 2 && curves()[0].Points.Count == 10));
                for (int k = 0; k < 2; k++)
                {
                    // The pixel index is y * 32 + x into each of the first ten buffers, which are
                    // the ten steps of the first frame.
                    int pixel = flim.pixely[k] * 32 + flim.pixelx[k];
                    double[] y = Enumerable.Range(0, 10).Select(i => curves()[k].Points[i].Y).ToArray();
                    Assert.Equal(app.Form.bp.bufl.l.Take(10).Select(f => (double)f[pixel]), y);
                    Assert.True(y[9] < y[0]);
                    // Steps are 0.2 apart on the X axis, so the tenth point lies at 1.8.
                    Assert.Equal(0.2 * 9, curves()[k].Points[9].X, 6);
                }
                // The FLIM variants of both file kinds hold every step.
                string name = System.IO.Path.Combine(App.Folder, "FLIMseq");
                System.IO.File.Delete(name + ".ome.tiff");
                System.IO.File.Delete(name + ".hrmf");
                app.Dialogs.Queue("Save");
                app.Call("bSave_Click");
                Assert.True(App.WaitFor(() => System.IO.File.Exists(name + ".ome.tiff")));
                app.Dialogs.Queue("Save");
                app.Call("bSaveHermes_Click");
                // The file is 20 header bytes plus 20 buffers of 2048 bytes.
                Assert.True(App.WaitFor(() => System.IO.File.Exists(name + ".hrmf") && new System.IO.FileInfo(name + ".hrmf").Length == 20 + 20 * 2048));

                // The slider shows FLIM frame and step: index 13 of 10 steps is frame 2, step 4.
                app.Set("hbImSlide", "Value", 13);
                app.Call("hbImSlide_Scroll");
                Assert.True(App.WaitFor(() => app.UI(() => app.Get<Label>("lActualFrame").Text) == "FLIM Frame number:  2\nFLIM step: 4"));

                app.UI(() => Field<RadioButton>(flim, "rbLog").Checked = true);
                Assert.Equal(AxisType.Log, app.UI(() => graph.GraphPane.YAxis.Type));

                // FLIM live with Accumulate sums the decays; Reset starts them again.
                app.Dialogs.Queue("Yes");
                app.UI(() => Field<CheckBox>(flim, "cbAccumulate").Checked = true);
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.FLIMLive));
                double first = curves()[0].Points[0].Y;
                // Accumulating sums the decays, so the first point must pass three times its
                // starting value.
                Assert.True(App.WaitFor(() => curves()[0].Points[0].Y > 3 * first));
                app.UI(() => flim.GetType().GetMethod("bReset_Click", All).Invoke(flim, new object[] { flim, EventArgs.Empty }));
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Idle_afterFLIMLive));
            }
        }

        [Fact]
        public void SavedSettingsAreRecalledAfterARestart()
        {
            using (var app = new App())
            {
                app.Set("nFramesNorm", "Value", 77m);
                app.Set("udLen1", "Value", 33m);
                app.Set("cbFlipVertical", "Checked", true);
                app.Set("comboSyncIn", "SelectedIndex", 1);
                app.Set("hbHoldoff", "Value", 62);
                app.Set("cbSubarray", "Checked", true);
                app.Set("udRows", "Value", 4m);
                app.Call("bSaveSettings_Click");
            }
            using (var app = new App())
            {
                // A fresh run shows 1000 frames, so saved values are not applied at start and only
                // Recall brings them back.
                Assert.Equal(1000m, app.UI(() => app.Get<NumericUpDown>("nFramesNorm").Value));
                int sent = 0;
                // Catches the hold-off value that the camera object is told on recall.
                app.Form.bp.ok.UpdateHoldOff += (s, e) => sent = ((OKelly.UpdateHoldOffArgs)e).HoldOff;
                app.Call("bRecallSettings_Click");
                // 62 steps of 5 ns read 310 ns.
                Assert.Equal("310 ns", app.UI(() => app.Get<Label>("lHoldoff").Text));
                Assert.True(App.WaitFor(() => sent == 62));
                Assert.Equal(77m, app.UI(() => app.Get<NumericUpDown>("nFramesNorm").Value));
                Assert.Equal(33m, app.UI(() => app.Get<NumericUpDown>("udLen1").Value));
                Assert.True(app.UI(() => app.Form.cbFlipVertical.Checked));
                Assert.Equal(1, app.UI(() => app.Get<ComboBox>("comboSyncIn").SelectedIndex));
                // The sub-array's short exposure is recalled while the form is in full-chip mode.
                Assert.True(app.UI(() => app.Get<CheckBox>("cbSubarray").Checked));
                Assert.Equal(4m, app.UI(() => app.Get<NumericUpDown>("udRows").Value));
                // Puts the sync input and sub-array back and saves again, so the stored settings
                // no longer hold them.
                app.Set("comboSyncIn", "SelectedIndex", 0);
                app.Set("cbSubarray", "Checked", false);
                app.Call("bSaveSettings_Click");
            }
        }

        [Fact]
        public void CloseEndsTheProgram()
        {
            using (var app = new App())
            {
                app.Snap(2);
                // Unsaved frames: No keeps the program, Yes ends it.
                app.Dialogs.Queue("No");
                app.Call("bClose_Click");
                // No keeps the program running after the unsaved-data warning.
                Assert.Contains("The acquired data were not saved", app.Dialogs.Messages[0]);
                System.Threading.Thread.Sleep(300);
                Assert.False(app.Closed);
                app.Dialogs.Queue("Yes");
                app.Call("bClose_Click");
                Assert.True(App.WaitFor(() => app.Closed));
            }
        }
    }
}
