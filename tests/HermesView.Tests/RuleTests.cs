/*
 * Tests BackgroundProcess, Replay, ImageProcessing and ColorBar directly, without the harness
 * form's message loop: how queued requests collapse and roll back, how the replay index moves at
 * the ends, where flips and rotation put frame pixels in the bitmap, how equalization fixes its
 * range, and how the bar's lookup table follows gamma.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Xunit;

namespace HermesView.Tests
{
    /// <summary>The rules the jobs rest on: the request queue, replay, image lookup and scaling, the colour bar.</summary>
    public class RuleTests
    {
        [Fact]
        public void EqualRequestsCollapseIntoTheNewestAndOneShotStatesRollBack()
        {
            var shown = new List<GUIState>();
            var replays = new List<uint>();
            var events = new Dictionary<GUIState, EventHandler>();
            // Records the replay index each time a ChangeReplayMode request is carried out, so the
            // test can tell which of the queued requests ran.
            events.Add(GUIState.ChangeReplayMode, (s, e) => replays.Add(((BackgroundProcess)s).bufl.rep.curr_idx));
            // The state handler runs on the background thread, so the list is locked on every add
            // and read.
            var bp = new BackgroundProcess((s, e) => { lock (shown) shown.Add(((SetEnableButtonsArgs)e).state); }, null, null, events);
            bp.parent = new HermesView();
            bp.parent.demo_mode = true;
            Func<uint, BufferSettings> replay = index =>
            {
                var b = new BufferSettings(GUIState.ChangeReplayMode);
                // Display is the state the one-shot ChangeReplayMode request falls back to once it
                // has run.
                b.SetReturnState(GUIState.Display);
                b.rep.Set(5, ControlReplay.Idle, index, false);
                return b;
            };
            // Holding LockRefresh while both requests are queued keeps the background process from
            // taking the first before the second arrives, so the two equal requests collapse into
            // the newest, index 3.
            lock (bp.LockRefresh)
            {
                bp.SetViewMode(replay(1));
                bp.SetViewMode(replay(3));
            }
            Assert.True(App.WaitFor(() => { lock (shown) return shown.Contains(GUIState.Display); }), string.Join(",", shown));
            // Quitting stops the background process so that the lists are final before they are
            // checked.
            bp.SetViewMode(new BufferSettings(GUIState.Quit));
            // Index 1 never reaches the handler because the newer equal request replaced it.
            Assert.Equal(new uint[] { 3 }, replays);
            lock (shown)
                Assert.Equal(new[] { GUIState.Idle, GUIState.ChangeReplayMode, GUIState.Display }, shown.ToArray());
        }

        [Fact]
        public void ReplayStopsAtTheEndsUnlessItLoops()
        {
            // With 3 frames, playing forwards from index 2 stays at 2 without looping, wraps to 0
            // with ContReplay set, then backwards wraps 0 to 2 and steps 2 to 1, and Idle leaves 1
            // unchanged.
            var rep = new Replay();
            rep.Set(3, ControlReplay.PlayForwards, 2, false);
            rep.UpdateIndex();
            Assert.Equal(2u, rep.curr_idx);
            rep.ContReplay = true;
            rep.UpdateIndex();
            Assert.Equal(0u, rep.curr_idx);
            rep.ReplaySetting = ControlReplay.PlayBackwards;
            rep.UpdateIndex();
            Assert.Equal(2u, rep.curr_idx);
            rep.UpdateIndex();
            Assert.Equal(1u, rep.curr_idx);
            rep.ReplaySetting = ControlReplay.Idle;
            rep.UpdateIndex();
            Assert.Equal(1u, rep.curr_idx);
        }

        /// <summary>The grey level drawn for each detector pixel of a 32 x 64 frame, one cell a pixel.</summary>
        static int[,] Cells(ImageProcessing ip)
        {
            // Reads the red channel at the top-left corner of each zoom-by-zoom block, so each
            // cell is one frame pixel.
            var cells = new int[ip.nrow, ip.ncol];
            for (int r = 0; r < ip.nrow; r++)
                for (int c = 0; c < ip.ncol; c++)
                    cells[r, c] = ip.b.GetPixel(c * ip.zoom, r * ip.zoom).R;
            return cells;
        }

        [Fact]
        public void FlipsAndTheRotationMoveThePixelsOfAnEightBitFrame()
        {
            var ip = new ImageProcessing();
            ip.ImagePUpdateSettings(1, 32, 64, false, 0, 255);
            int[] frame = new int[2048];
            frame[0] = 255;          // row 0, column 0 of the detector
            frame[31] = 128;         // row 0, column 31
            frame[32] = 64;          // row 1, column 0
            // Without rotation the detector rows run along x from the right.
            ip.RotateImage(false, false, false, false);
            ip.MakeBitmap(frame, 330, false);
            int[,] cells = Cells(ip);
            // Detector row r lands in bitmap column 63 - r and detector column c lands in bitmap
            // row c, so frame[31] goes to cell [31,63] and frame[32] goes to cell [0,62].
            Assert.Equal(255, cells[0, 63]);
            Assert.Equal(128, cells[31, 63]);
            Assert.Equal(64, cells[0, 62]);
            Assert.Equal(3, cells.Cast<int>().Count(v => v > 0));

            // The first flag mirrors the columns: 255 moves from column 63 to 0, and 64 moves from
            // 62 to 1.
            ip.RotateImage(true, false, false, false);
            ip.MakeBitmap(frame, 330, false);
            cells = Cells(ip);
            Assert.Equal(255, cells[0, 0]);
            Assert.Equal(64, cells[0, 1]);

            // The second flag mirrors the rows, so 255 and 128 change places down column 63.
            ip.RotateImage(false, true, false, false);
            ip.MakeBitmap(frame, 330, false);
            cells = Cells(ip);
            Assert.Equal(255, cells[31, 63]);
            Assert.Equal(128, cells[0, 63]);

            // Rotated, the frame is drawn as it is read: 64 rows of 32.
            ip.ImagePUpdateSettings(1, 64, 32, false, 0, 255);
            ip.RotateImage(false, false, true, false);
            ip.MakeBitmap(frame, 330, false);
            cells = Cells(ip);
            Assert.Equal(255, cells[0, 0]);
            Assert.Equal(128, cells[0, 31]);
            Assert.Equal(64, cells[1, 0]);

            ip.RotateImage(true, false, true, false);
            ip.MakeBitmap(frame, 330, false);
            // The first flag now mirrors the rotated rows, moving 255 from row 0 to row 63.
            Assert.Equal(255, Cells(ip)[63, 0]);
        }

        [Fact]
        public void EqualizationStretchesTheFrameRangeToFullScale()
        {
            var ip = new ImageProcessing();
            ip.ImagePUpdateSettings(1, 64, 32, true, 0, 255);
            ip.RotateImage(false, false, true, false);
            // Values cycle from 100 to 149, so the equalized range must come out as exactly 100 to
            // 149.
            int[] frame = Enumerable.Range(0, 2048).Select(i => 100 + i % 50).ToArray();
            ip.MakeBitmap(frame, 150 * 22 / 10, false);
            Assert.Equal(100, ip.MinEq);
            Assert.Equal(149, ip.MaxEq);
            // Equalization is one-shot: the flag is cleared after one frame, and MinEq and MaxEq
            // keep the range for the frames after it.
            Assert.False(ip.Equalize);
            int[,] cells = Cells(ip);
            Assert.Equal(0, cells[0, 0]);
            Assert.Equal(255, cells[1, 17]);   // pixel 49 holds the maximum
            // Outside the range: below is drawn blue, above red.
            frame[0] = 99;
            frame[1] = 150;
            // With the range held at 100 to 149, the values 99 and 150 fall outside it.
            ip.MakeBitmap(frame, 330, false);
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), ip.b.GetPixel(0, 0).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), ip.b.GetPixel(1, 0).ToArgb());
        }

        [Fact]
        public void TheColourBarFollowsTheGamma()
        {
            var bar = new ColorBar();
            bar.UpdateColorBar(150);
            // At 150, the bottom row of the bar is blue, the top row is red, and the middle row's
            // red channel is 128, a linear ramp.
            Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), bar.LUT.GetPixel(0, 255).ToArgb());
            Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bar.LUT.GetPixel(0, 0).ToArgb());
            Assert.Equal(128, bar.LUT.GetPixel(0, 127).R);
            bar.UpdateColorBar(300);
            // At 300, the middle row follows a square: 255 * (128/255)^2 = 64.25, truncated to 64.
            Assert.Equal((int)(255 * Math.Pow(128 / 255.0, 2)), bar.LUT.GetPixel(0, 127).R);
        }
    }
}
