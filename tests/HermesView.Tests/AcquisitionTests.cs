/*
 * Drives the program's form through App to check acquisition: snaps with one to three counters in
 * 8 and 16 bit, live view, continuous recording to a file, and saving snapped frames as OME-TIFF
 * and .hrm. Each test reads the frame lists of app.Form.bp (bufl for snaps, liveb for live), the
 * form's labels and its GUIState. Where the program works asynchronously, the tests poll with
 * App.WaitFor. Answers must be queued on app.Dialogs before the call that opens the dialogs, in
 * the order the dialogs appear.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace HermesView.Tests
{
    public class AcquisitionTests
    {
        /// <summary>
        /// Flattens the bitmap row by row into ARGB values, with index i = y * Width + x, so a test
        /// can count distinct colours to see that something was drawn.
        /// </summary>
        static int[] Pixels(System.Drawing.Bitmap b)
        {
            return Enumerable.Range(0, b.Width * b.Height).Select(i => b.GetPixel(i % b.Width, i / b.Width).ToArgb()).ToArray();
        }

        [Fact]
        public void SnapFillsTheBufferOfEveryCounterAndDrawsIt()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Set("cbCounter2", "Checked", true);
                app.Set("cbCounter3", "Checked", true);
                app.Snap(10);
                BufferList buf = app.Form.bp.bufl;
                Assert.Equal(10, buf.l2.Count);
                Assert.Equal(10, buf.l3.Count);
                Assert.All(buf.l.Concat(buf.l2).Concat(buf.l3), f => Assert.Equal(2048, f.Length));
                // Joining each frame's values gives one string per frame, so ten distinct strings
                // mean no two snapped frames of counter 1 are equal.
                Assert.Equal(10, buf.l.Select(f => string.Join(",", f)).Distinct().Count());
                Assert.NotEqual(buf.l[0], buf.l2[0]);
                Assert.False(buf.Im16Bit);
                // Counters 2 and 3 are read as signed only with Signed data ticked, as live does.
                Assert.Equal(255, buf.l2[0].Max());
                Assert.Equal(255, buf.l3[0].Max());
                Assert.Equal("Bit per pixel: 8", app.UI(() => app.Get<Label>("lBitPixel").Text));
                Assert.Equal("Frame number:  1", app.UI(() => app.Get<Label>("lActualFrame").Text));
                // Three counters of ten frames at 2048 bytes make 3 x 10 x 2048 = 61,440 bytes,
                // which is 0.0586 MiB, shown rounded to 0.06.
                Assert.Equal("Snap file size: 0.06 MiB", app.UI(() => app.Get<Label>("lFileSize").Text));
                // The bitmap is copied through app.UI and must hold more than one colour, so a
                // frame has been drawn rather than a blank picture.
                Assert.True(App.WaitFor(() => Pixels(app.UI(() => new System.Drawing.Bitmap(app.Get<ImageProcessing>("imp").b))).Distinct().Count() > 1));
                app.Set("cbSignedData", "Checked", true);
                // Ticking Signed data brings up a message, answered OK here, before the next snap.
                app.Dialogs.Queue("OK");
                app.Snap(10);
                Assert.True(app.Form.bp.bufl.l2[0].Min() < 0);
            }
        }

        [Fact]
        public void SnapInSixteenBitHalfArrayReadsWords()
        {
            using (var app = new App())
            {
                app.Set("cbHalfArray", "Checked", true);
                app.Snap(3);
                BufferList buf = app.Form.bp.bufl;
                Assert.True(buf.Im16Bit);
                // Half array gives 1024 pixels a frame, and Im16Bit is set because 8 bit isn't
                // forced.
                Assert.All(buf.l, f => Assert.Equal(1024, f.Length));
                // Binning 5 at one exposure step: the stand-in's pattern steps by 5 along a row.
                Assert.Equal(buf.l[0][0] + 5, buf.l[0][1]);
                Assert.Equal("Bit per pixel: 16", app.UI(() => app.Get<Label>("lBitPixel").Text));
            }
        }

        [Fact]
        public void LiveKeepsDeliveringFramesAndKeepsTheLastAfterStop()
        {
            using (var app = new App())
            {
                app.Set("cbForce8bit", "Checked", true);
                app.Call("bLive_Click");
                // bLive_Click toggles live: the first call starts it and the second stops it.
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Live));
                Assert.True(app.LiveFramesArrive());
                app.Call("bLive_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.Idle_afterLive));
                Assert.True(App.WaitFor(() => !app.Form.bp.ok.isLiveON));
                // The first 64 live values are kept; after the stop and a 300 ms pause they must
                // be unchanged, so no frame arrived after live ended.
                string last = string.Join(",", app.Form.bp.liveb.l.Take(64));
                System.Threading.Thread.Sleep(300);
                Assert.Equal(last, string.Join(",", app.Form.bp.liveb.l.Take(64)));
                Assert.True(App.WaitFor(() => Pixels(app.UI(() => new System.Drawing.Bitmap(app.Get<ImageProcessing>("imp").b))).Distinct().Count() > 1));
            }
        }

        [Fact]
        public void ContinuousAcquisitionRecordsAGrowingFileUntilStopped()
        {
            string name = Path.Combine(App.Folder, "contacq");
            // The constructor gets the same error value and call name that other tests set in
            // HERMES_STUB_ERROR and HERMES_STUB_ERROR_AT, and the first recording here is expected
            // to fail.
            using (var app = new App("-12", "HermesContAcqToFileStart"))
            {
                // A file that can't be created is reported and the form goes back to idle.
                File.Delete(name + ".hrm");
                // Save keeps the offered name in App.Folder, and OK closes the error message.
                app.Dialogs.Queue("Save", "OK");
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Dialogs.Messages.Count == 1 && app.Form.State == GUIState.Idle));
                Assert.Contains("The output file can not be created.", app.Dialogs.Messages[0]);
                Assert.True(app.UI(() => app.Get<Button>("bClose").Enabled));

                app.Dialogs.Queue("Save");
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Form.State == GUIState.ContAcq && File.Exists(name + ".hrm")));
                Assert.True(App.WaitFor(() => new FileInfo(name + ".hrm").Length > 100000));
                Assert.True(App.WaitFor(() => app.UI(() => app.Get<Label>("lReadBytes").Text) != "Total data saved: 0.00 MiB"));
                app.Call("bContAcq_Click");
                Assert.True(App.WaitFor(() => app.Form.State != GUIState.ContAcq));
                // The size taken after the stop must hold 300 ms later, so nothing is written once
                // the recording has ended.
                long size = new FileInfo(name + ".hrm").Length;
                System.Threading.Thread.Sleep(300);
                Assert.Equal(size, new FileInfo(name + ".hrm").Length);
                Assert.Equal(0, app.Form.bp.ok.ErrorCode);
            }
        }

        [Fact]
        public void SavedFilesHoldTheSnappedFrames()
        {
            string name = Path.Combine(App.Folder, "Images");
            using (var app = new App())
            {
                File.Delete(name + ".ome.tiff");
                File.Delete(name + ".hrm");
                app.Set("cbForce8bit", "Checked", true);
                app.Snap(4);
                // A file that can't be created is reported, and the next save works.
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR", "-12");
                Environment.SetEnvironmentVariable("HERMES_STUB_ERROR_AT", "HermesSaveImgDisk");
                app.Dialogs.Queue("Save", "OK");
                app.Call("bSave_Click");
                Assert.True(App.WaitFor(() => app.Dialogs.Messages.Count == 1 && app.Form.State == GUIState.Idle));
                Assert.Contains("The output file can not be created.", app.Dialogs.Messages[0]);
                app.Dialogs.Queue("Save");
                app.Call("bSave_Click");
                Assert.True(App.WaitFor(() => File.Exists(name + ".ome.tiff")));
                app.Dialogs.Queue("Save");
                app.Call("bSaveHermes_Click");
                Assert.True(App.WaitFor(() => File.Exists(name + ".hrm")));
                System.Threading.Thread.Sleep(300);

                int[] first = app.Form.bp.bufl.l[0];
                byte[] hrm = File.ReadAllBytes(name + ".hrm");
                // The .hrm file holds a 20-byte header and then each frame as one byte per pixel:
                // 20 + 4 x 2048 bytes.
                Assert.Equal(4 * 2048, hrm.Length - 20);
                // The first frame starts right after the header, with each value stored in order
                // as a byte.
                Assert.Equal(first.Select(v => (byte)v), hrm.Skip(20).Take(2048));

                using (var tiff = new System.Drawing.Bitmap(name + ".ome.tiff"))
                {
                    // A 2048-pixel frame is written as a 32 x 64 picture, one page per snapped
                    // frame.
                    Assert.Equal(32, tiff.Width);
                    Assert.Equal(64, tiff.Height);
                    Assert.Equal(4, tiff.GetFrameCount(System.Drawing.Imaging.FrameDimension.Page));
                }
            }
        }
    }
}
