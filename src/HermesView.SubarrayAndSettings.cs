/*
 * Keeps the camera form's controls, stored settings and helper windows in step as the user changes
 * acquisition options. Turning sub-array mode on or off sends camera commands, clears or
 * re-enables the options that conflict with it, and rebuilds the exposure bar so its limits and
 * steps are multiples of one frame step. The exposure handler later snaps each value to that same
 * step and derives the binning count from it. Settings are copied between the controls and
 * Properties.Settings.Default in both directions, and the gate tab follows whichever gating mode
 * is active. A timer moves the snap progress bar toward 10000.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Globalization;

namespace HermesView
{
    public partial class HermesView : Form
    {
        #region event handlers

        #region SQRT and Equalization setting event handlers

        #region acquisition option event handlers

        #region sub-array event handler

        /// <summary>
        /// Sets the UI to match the options available for sub-array options, inclunding enabling/disabling camera features and setting the
        /// allowable ranges for the exposure time.  Also sets up the texture on the plots.
        /// </summary>
        /// <param name="sender"> the object that called the handler </param>
        /// <param name="e"> the UI event arguments - unused </param>
        private void cbSubarray_CheckedChanged(object sender, EventArgs e)
        {
            // Live mode stays available whenever sub-array mode is off, whatever the row count;
            // with it on, only heights of 1, 2, 4 or 8 rows leave it enabled.
            if (((udRows.Value == 1) || (udRows.Value == 2) || (udRows.Value == 4) || (udRows.Value == 8)) || !cbSubarray.Checked)    //enable live for permitted subarray heights
                bLive.Enabled = true;   
            else
                bLive.Enabled = false;  //disable live for not permitted subarray heights

            // Commands go out before the option boxes below are cleared and before the exposure
            // limits are rebuilt.
            sendCommandsBPProcess();    //send commands regarding acquisition to the camera

            if (cbSubarray.Checked)     //if you are in subarray mode
            {
                // The height can only be edited outside live acquisition; turning sub-array mode
                // on during live leaves the height box as it was.
                if (State != GUIState.Live)
                    udRows.Enabled = true;  //allow setting of subarray height

                // Clearing and disabling together keeps these modes off until sub-array mode is
                // turned off, when the else branch re-enables counter 2, FLIM, half array and the
                // first coarse gate.
                cbCounter2.Checked = false; //disallow acquisitions that are not supported in subarray mode, including 2 and 3 counters, 
                cbCounter2.Enabled = false;
                cbFLIM.Checked = false;
                cbFLIM.Enabled = false;
                cbHalfArray.Checked = false;
                cbHalfArray.Enabled = false;

                cbCoarseGate1.Enabled = false;
                cbCoarseGate2.Enabled = false;
                cbCoarseGate3.Enabled = false;
                cbCoarseGate1.Checked = false;
                cbCoarseGate2.Checked = false;
                cbCoarseGate3.Checked = false;

                //set the upper and lower limits on the exposure time.  The smallest exposure time is approximately 16us, which is the time for one line to be read out;
                //therefore the minimum exposure time is (16 * number of rows in subarray).  The longest supported normal exposure time is approximately 256ms, although
                //exposures up to 25 s are technically possible and have been probed up to 4 s.
                hbExpTimeNorm.Minimum = (ushort)(udRows.Value * 32 + 16);
                hbExpTimeNorm.LargeChange = 10 * (ushort)(udRows.Value * 32 + 16);
                hbExpTimeNorm.SmallChange = (ushort)(udRows.Value * 32 + 16);
                hbExpTimeNorm.Maximum = 241 * (ushort)(udRows.Value * 32 + 16);
                // Here the step is rows * 32 + 16 units, which are later multiplied by
                // OKelly.CLK_PER for display. For 4 rows the step is 144, giving a minimum and
                // small change of 144, a large change of 1440, a maximum of 34704 and a starting
                // value of 720.
                hbExpTimeNorm.Value = 5 * (ushort)(udRows.Value * 32 + 16); //Moves handle to 5
            }
            else    //if subarray is not selected
            {
                udRows.Enabled = false;     //block setting the subarray height
                cbCounter2.Enabled = true;  //allow generation of additional counters, FLIM, half chip, and coarse gating
                cbFLIM.Enabled = true;
                cbHalfArray.Enabled = true;
                // Only the first coarse gate box is re-enabled here; the second and third keep
                // their disabled state.
                cbCoarseGate1.Enabled = true;

                //the minimum exposure time is defined by the time it takes to read out the entire chip (1040 lines * 16us * number of counters being generated); 
                //the maximum supported exposure time is ~256ms, although exposures up to 25 s are technically possible and have been probed up to 4 s.  
                hbExpTimeNorm.Minimum = (ushort)(OKelly.MIN_FRAME * udNcounters.Value);
                // Outside sub-array mode the step is OKelly.MIN_FRAME times the counter count.
                // With 2 counters the limits run from 2 to 482 MIN_FRAME units, and the bar starts
                // at 10.
                hbExpTimeNorm.Maximum = 241 * OKelly.MIN_FRAME * (ushort)udNcounters.Value;
                hbExpTimeNorm.LargeChange = 10 * OKelly.MIN_FRAME * (ushort)udNcounters.Value;
                hbExpTimeNorm.SmallChange = (ushort)(OKelly.MIN_FRAME * udNcounters.Value);
                hbExpTimeNorm.Value = 5 * OKelly.MIN_FRAME * (ushort)udNcounters.Value;    //moves handle to 5
            }
            //Set the text on the exposure time
            lExpTimeNorm.Text = FormatNumber(hbExpTimeNorm.Value * OKelly.CLK_PER);   

            // The binning count is the exposure value divided by the same step used above, so
            // after the reset above it comes out as 5 steps.
            if(!cbSubarray.Checked)
            {
                nBinnNorm.Value = hbExpTimeNorm.Value / (OKelly.MIN_FRAME * udNcounters.Value);
            }
            else
            {
                nBinnNorm.Value = hbExpTimeNorm.Value / (udRows.Value * 32 + 16);
            }

            //Handle rotatation procedures
            if (!rotation)
            {
                // Without rotation the inverted horizontal flag goes first; with rotation the
                // vertical flag and inverted horizontal flag swap places. The half-array flag,
                // sub-array flag and row count are passed as well, so the image layout follows the
                // new height.
                imp.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation,
                    cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
            }
            //handle rotation
            else
            {
                imp.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation,
                    cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
            }
            // Zooming runs after the image layout is rebuilt. The bitmap settings are sent last so
            // they reflect the new rotation and array mode.
            c.Set_Autozoom();   //attempt to fit the camera image into the window by zooming
            SendUpdateBitmapSettings();
        }

        #endregion

        /// <summary>
        /// Disposes the designer's component container only on an explicit dispose, and always
        /// calls the base form's Dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Restores the controls from the stored settings in a fixed order. Counters and frame
        /// counts come first, then exposure and binning, then array, sync and gate options. The
        /// gate tab and the image orientation are set last.
        /// </summary>
        private void bRecallSettings_Click(object sender, EventArgs e)
        {
            cbCounter3.Checked = Properties.Settings.Default.Counter3;
            cbCounter2.Checked = Properties.Settings.Default.Counter2;
            udNcounters.Value = Properties.Settings.Default.Ncounters;
            nFramesNorm.Value = Properties.Settings.Default.NFramesNorm;
            nFramesAdv.Value = Properties.Settings.Default.NFramesAdv;
            // A value saved in another array mode is kept within the current limits.
            hbExpTimeNorm.Value = Math.Min(Math.Max(Properties.Settings.Default.ExpTimeNorm, hbExpTimeNorm.Minimum), hbExpTimeNorm.Maximum);
            hbHwIntegAdv.Value = Properties.Settings.Default.HwIntegAdv;
            nBinnAdv.Value = Properties.Settings.Default.HwBinningAdv;
            // The binning count is restored from its own setting, not derived from the exposure
            // value set above.
            nBinnNorm.Value = Properties.Settings.Default.HwBinningNorm;

            // Both labels are refreshed here because the bar values were assigned directly.
            lExpTimeNorm.Text = FormatNumber(hbExpTimeNorm.Value * OKelly.CLK_PER);
            lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);

            cbForce8bit.Checked = Properties.Settings.Default.Force8bit;
            cbSignedData.Checked = Properties.Settings.Default.SignedData;

            cbHalfArray.Checked = Properties.Settings.Default.HalfArray;
            cbBGSubt.Checked = Properties.Settings.Default.BGSubt;
            cbSubarray.Checked = Properties.Settings.Default.SubArray;
            udRows.Value = Properties.Settings.Default.NRows;
            comboSyncIn.SelectedIndex = Properties.Settings.Default.SyncIn;
            udMultiSyncFrames.Value = Properties.Settings.Default.MultiSyncFrames;

            cbEnDTC.Checked = Properties.Settings.Default.EnDTC;
            hbHoldoff.Value = Properties.Settings.Default.Holdoff;
            // Setting the value raises no Scroll event; an end of scroll shows and sends the hold-off.
            hbHoldoff_Scroll(hbHoldoff, new ScrollEventArgs(ScrollEventType.EndScroll, hbHoldoff.Value));

            cbSyncOut.Checked = Properties.Settings.Default.SyncOut;
            rbFrameSync.Checked = Properties.Settings.Default.SyncOutType;
            // The two sync-out radio buttons are driven from one stored flag, with true meaning
            // frame sync.
            rbGateClock.Checked = !Properties.Settings.Default.SyncOutType;

            cbGate1En.Checked = Properties.Settings.Default.SingleGate;
            udShift1.Value = Properties.Settings.Default.Shift1;
            udLen1.Value = Properties.Settings.Default.Len1;

            cbGate2En.Checked = Properties.Settings.Default.DualGate;
            udGap1.Value = Properties.Settings.Default.Gap1;
            udLen2.Value = Properties.Settings.Default.Len2;

            cbGate3En.Checked = Properties.Settings.Default.TripleGate;
            udGap2.Value = Properties.Settings.Default.Gap2;
            udLen3.Value = Properties.Settings.Default.Len3;

            cbFLIM.Checked = Properties.Settings.Default.FLIM;
            nFLIMLength.Value = Properties.Settings.Default.FLIMLenght;
            nFLIMsteps.Value = Properties.Settings.Default.FLIMSteps;
            nFLIMstart.Value = Properties.Settings.Default.FLIMStart;
            nFLIMshift.Value = Properties.Settings.Default.FLIMShift;

            cbCoarseGate1.Checked = Properties.Settings.Default.CoarseGate1;
            udCoarseGateStart1.Value = Properties.Settings.Default.GateStart1;
            udCoarseGateStop1.Value = Properties.Settings.Default.GateStop1;

            cbCoarseGate2.Checked = Properties.Settings.Default.CoarseGate2;
            udCoarseGateStart2.Value = Properties.Settings.Default.GateStart2;
            udCoarseGateStop2.Value = Properties.Settings.Default.GateStop2;

            cbCoarseGate3.Checked = Properties.Settings.Default.CoarseGate3;
            udCoarseGateStart3.Value = Properties.Settings.Default.GateStart3;
            udCoarseGateStop3.Value = Properties.Settings.Default.GateStop3;
         
            // The gate tab follows the restored modes with FLIM first, then any coarse gate,
            // otherwise tab 0.
            if (cbFLIM.Checked)
            {
                tabpGate.SelectTab(1);
            }
            else if (cbCoarseGate1.Checked || cbCoarseGate2.Checked || cbCoarseGate3.Checked)
            {
                tabpGate.SelectTab(2);
            }
            else
            {
                tabpGate.SelectTab(0);
            }

            // A false flag leaves the advanced tab control on whatever page it already shows.
            if (Properties.Settings.Default.AdvMode == true)
                tabAdv.SelectTab(1);

            cbFlipHoriz.Checked = Properties.Settings.Default.FlipX;
            cbFlipVertical.Checked = Properties.Settings.Default.FlipY;
            cbRotate.Checked = Properties.Settings.Default.Rotate;
            cbGraph.Checked = Properties.Settings.Default.EnTimePlot;
            cbDocked.Checked = Properties.Settings.Default.DockedWindows;
            // Bitmap settings are sent once at the end, after the orientation boxes are restored.
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Writes the current control states into Properties.Settings.Default under the same names
        /// bRecallSettings_Click reads, then persists them with Save.
        /// </summary>
        private void bSaveSettings_Click(object sender, EventArgs e)
        {
            Properties.Settings.Default.SyncOut = cbSyncOut.Checked;
            Properties.Settings.Default.SyncOutType = rbFrameSync.Checked;
            Properties.Settings.Default.SingleGate = cbGate1En.Checked;
            // Any advanced tab other than index 0 is stored as advanced mode.
            if (tabAdv.SelectedIndex == 0)
                Properties.Settings.Default.AdvMode = false;
            else
                Properties.Settings.Default.AdvMode = true;

            // The raw exposure value is stored; recall clamps it to whatever limits are active at
            // that time.
            Properties.Settings.Default.ExpTimeNorm = hbExpTimeNorm.Value;
            Properties.Settings.Default.HwBinningNorm = (int)nBinnNorm.Value;

            Properties.Settings.Default.HwIntegAdv = hbHwIntegAdv.Value;
            Properties.Settings.Default.Shift1 = (int)udShift1.Value;
            Properties.Settings.Default.Len1 = (int)udLen1.Value;
            Properties.Settings.Default.EnDTC = cbEnDTC.Checked;

            Properties.Settings.Default.Force8bit = cbForce8bit.Checked;

            Properties.Settings.Default.HalfArray = cbHalfArray.Checked;

            Properties.Settings.Default.FLIMSteps = (int)nFLIMsteps.Value;

            Properties.Settings.Default.FLIM = cbFLIM.Checked;

            Properties.Settings.Default.FLIMShift = (int)nFLIMshift.Value;
            Properties.Settings.Default.FLIMStart = (int)nFLIMstart.Value;

            Properties.Settings.Default.Counter2 = cbCounter2.Checked;

            Properties.Settings.Default.Ncounters = (int)udNcounters.Value;
            Properties.Settings.Default.Counter3 = cbCounter3.Checked;

            Properties.Settings.Default.SignedData = cbSignedData.Checked;
            Properties.Settings.Default.DualGate = cbGate2En.Checked;
            Properties.Settings.Default.TripleGate = cbGate3En.Checked;
            Properties.Settings.Default.Len2 = (int)udLen2.Value;
            Properties.Settings.Default.Len3 = (int)udLen3.Value;
            Properties.Settings.Default.Gap1 = (int)udGap1.Value;
            Properties.Settings.Default.Gap2 = (int)udGap2.Value;
            Properties.Settings.Default.MultiSyncFrames = (int)udMultiSyncFrames.Value;
            Properties.Settings.Default.SyncIn = comboSyncIn.SelectedIndex;
            Properties.Settings.Default.CoarseGate1 = cbCoarseGate1.Checked;
            Properties.Settings.Default.GateStart1 = (int)udCoarseGateStart1.Value;
            Properties.Settings.Default.GateStop1 = (int)udCoarseGateStop1.Value;
            Properties.Settings.Default.CoarseGate2 = cbCoarseGate2.Checked;
            Properties.Settings.Default.GateStart2 = (int)udCoarseGateStart2.Value;
            Properties.Settings.Default.GateStop2 = (int)udCoarseGateStop2.Value;
            Properties.Settings.Default.CoarseGate3 = cbCoarseGate3.Checked;
            Properties.Settings.Default.GateStart3 = (int)udCoarseGateStart3.Value;
            Properties.Settings.Default.GateStop3 = (int)udCoarseGateStop3.Value;
            Properties.Settings.Default.NRows = (int)udRows.Value;
            Properties.Settings.Default.SubArray = cbSubarray.Checked;
            Properties.Settings.Default.FLIMLenght = (int)nFLIMLength.Value;
            Properties.Settings.Default.Holdoff = hbHoldoff.Value;
            Properties.Settings.Default.BGSubt = cbBGSubt.Checked;
            Properties.Settings.Default.NFramesNorm = (int)nFramesNorm.Value;
            Properties.Settings.Default.HwBinningAdv = (int)nBinnAdv.Value;
            Properties.Settings.Default.NFramesAdv = (int)nFramesAdv.Value;
            Properties.Settings.Default.FlipX = cbFlipHoriz.Checked;
            Properties.Settings.Default.FlipY = cbFlipVertical.Checked;
            Properties.Settings.Default.Rotate = cbRotate.Checked;
            Properties.Settings.Default.EnTimePlot = cbGraph.Checked;
            Properties.Settings.Default.DockedWindows = cbDocked.Checked;
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Checking the box builds a fresh counts-over-time window each time; unchecking disposes
        /// it and drops the reference.
        /// </summary>
        private void cbGraph_CheckedChanged(object sender, EventArgs e)
        {
            if (cbGraph.Checked)
            {
                countsTime = new CountsTime_window();
                countsTime.parent = this;
                countsTime.Owner = this;
                // The six track boxes take the first six palette colours. Track 1 starts checked
                // and selected, with counter[0] set to 1.
                countsTime.cbTrack1.BackColor = ColorPalette[0];
                countsTime.cbTrack2.BackColor = ColorPalette[1];
                countsTime.cbTrack3.BackColor = ColorPalette[2];
                countsTime.cbTrack4.BackColor = ColorPalette[3];
                countsTime.cbTrack5.BackColor = ColorPalette[4];
                countsTime.cbTrack6.BackColor = ColorPalette[5];
                countsTime.cbTrack1.Checked = true;
                countsTime.rbTrack1.Checked = true;
                countsTime.counter[0] = 1;
                countsTime.Show();
                // A synthetic click with the current mouse buttons, a click count of one and
                // position 0,0 is passed to the main picture's click handler before the window is
                // positioned.
                MouseEventArgs mea = new MouseEventArgs(Control.MouseButtons, 1, 0, 0, 0);
                c.picture_MouseClick(this, mea);
                SetPos_CountsTimeWin();
                // Returning here skips the teardown below.
                return;
            }
            countsTime.Dispose();
            countsTime = null;
            // Once the window is gone, the main picture is redrawn, and the second and third
            // pictures are redrawn when they exist.
            c.PictureInvalidate();
            if (c2 != null) c2.PictureInvalidate();
            if (c3 != null) c3.PictureInvalidate();
        }

        #endregion

        #region gating setting event handlers

        #region tab event handlers

        /// <summary>
        /// Forces the gate tab to the one whose mode is active. Any fine gate pins tab 0, otherwise
        /// FLIM pins tab 1, otherwise any coarse gate pins tab 2. Only when none is active is the
        /// requested tab accepted.
        /// </summary>
        private void tabpGate_Selecting(object sender, TabControlCancelEventArgs e)
        {
            if (cbGate1En.Checked || cbGate2En.Checked || cbGate3En.Checked)
                tabpGate.SelectTab(0);
            else if (cbFLIM.Checked)
            {
                tabpGate.SelectTab(1);
            }
            else if (cbCoarseGate1.Checked || cbCoarseGate2.Checked || cbCoarseGate3.Checked)
                tabpGate.SelectTab(2);
            else
                tabpGate.SelectedTab = e.TabPage;
        }

        #endregion

        #endregion

        #endregion

        #region general control event handlers



        private void cbEqualizer_CheckedChanged(object sender, EventArgs e)
        {

        }
        #endregion

        #region timer event handlers

        /// <summary>
        /// Snaps the exposure value to the nearest whole step, never below the minimum, then sets
        /// binning to the step count. With 4 sub-array rows the step is 144, so 500 gives about
        /// 3.47, rounds to 3 and becomes 432 with binning 3. A value of 360 gives exactly 2.5,
        /// which Math.Round takes to the even 2, so it becomes 288. A value of 50 rounds to 0 and
        /// is lifted to the minimum of 144.
        /// </summary>
        private void hbExpTimeNorm_ValueChanged(object sender, EventArgs e)
        {
            if (!cbSubarray.Checked)
            {
                // A value already on a multiple divides exactly and is assigned back unchanged, so
                // setting it inside this handler settles after one pass.
                hbExpTimeNorm.Value = System.Math.Max((int)System.Math.Round(hbExpTimeNorm.Value / (OKelly.MIN_FRAME * udNcounters.Value)) * (int)(OKelly.MIN_FRAME * udNcounters.Value), hbExpTimeNorm.Minimum);
                nBinnNorm.Value = hbExpTimeNorm.Value / (OKelly.MIN_FRAME * udNcounters.Value);
            }
            else
            {
                hbExpTimeNorm.Value = System.Math.Max((int)System.Math.Round(hbExpTimeNorm.Value / (udRows.Value * 32 + 16)) * (int)(udRows.Value * 32 + 16), hbExpTimeNorm.Minimum);
                nBinnNorm.Value = hbExpTimeNorm.Value / (udRows.Value * 32 + 16);
            }
            lExpTimeNorm.Text = FormatNumber(hbExpTimeNorm.Value * OKelly.CLK_PER);
        }

        /// <summary>
        /// Sends the new FLIM length to the camera first. Outside demo mode the label shows the
        /// value returned by bp.ok.GetGate for gate 1, multiplied by 20, divided by 100 and printed
        /// with two decimals in the UI culture.
        /// </summary>
        private void nFLIMLength_ValueChanged(object sender, EventArgs e)
        {
            sendCommandsBPProcess();
            if (!demo_mode)
                lFLIMLength.Text = "FLIM gate width % = " + (20.0 * (bp.ok.GetGate(1, (Int16)nFLIMLength.Value) / 100.0)).ToString("F2",
                    System.Globalization.CultureInfo.CurrentUICulture) + " ns";
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Advances the snap progress bar, running the update on the form's thread through Invoke.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            Invoke((MethodInvoker)delegate
            {

                double rate = 1;
                if (cbFLIM.Checked == false)
                {
                    // rate is the number of ticks the bar is spread over: totacq scaled by
                    // OKelly.CLK_PER, divided by 1000 and by the timer interval, then truncated to
                    // a whole number. In FLIM mode it is also multiplied by the FLIM frame time.
                    rate = (int)(totacq * OKelly.CLK_PER / 1000 / Timer_pb.Interval);
                }
                else
                {
                    rate = (int)(totacq * bp.ok.FLIMFrameTime * OKelly.CLK_PER / 1000 / Timer_pb.Interval);
                }
                // The bar runs to 10000 in steps of 10000 / rate. With rate 4 the ticks give 2500,
                // 5000, 7500 and 10000, and the next tick stops the timer. A rate truncated to 0
                // makes the step infinite, so the first tick stops the timer and fills the bar.
                if (pbSnap.Value <= 10000 - 10000 / rate)
                {
                    pbSnap.Value += (int)(10000 / rate);
                }
                else
                {
                    Timer_pb.Stop();
                    Timer_pb.Enabled = false;
                    pbSnap.Value = 10000;
                }
            });
        }
        #endregion

        #endregion
    }
}
