/*
 * Keeps the acquisition form's readouts and control enable states in step with the current
 * settings and acquisition state. updateLabel turns the timing controls into frame time, frame
 * rate, dead time, total acquisition time, FLIM timings and sync frequency, and writes them as
 * label text. setEnableButtons receives a SetEnableButtonsArgs with a GUIState and a bit depth and
 * stores the state. It then caps the frame counts, decides which gating, FLIM and subarray options
 * may be combined, shows the estimated snap file size, and enables or disables buttons and panels
 * for that state. Both methods run their work on the form's UI thread through Invoke. They share
 * form fields such as Advanced_mode, totacq, BgSubtLoad, ResetSnap and SnapNFrames with the rest
 * of the partial class.
 */
using System;
using System.Windows.Forms;
using System.Globalization;


namespace HermesView
{
    public partial class HermesView : Form
    {
        #region Methods
        /// <summary>
        /// Event handler that recomputes every timing label. Frame time is held in the same units
        /// as the scrollbar values and is turned into displayed time only by multiplying with
        /// OKelly.CLK_PER. The FLIM and sync-frequency blocks run after the general block and may
        /// overwrite labels it has already set.
        /// </summary>
        void updateLabel(object sender, EventArgs e)
        {
            // Invoke runs the delegate synchronously on the thread that owns the form's handle, so
            // the caller blocks until the labels are written. It throws if the handle has not been
            // created yet.
            this.Invoke(new MethodInvoker(
            delegate ()
            {
                // Accumulates one frame's length, including binning in advanced mode, before it is
                // scaled to a total and to displayed time.
                double totalFrameTimeValue = 0;
                // Advanced mode lets the user set the hardware integration, binning and frame
                // count. Normal mode uses the single exposure scrollbar.
                if (Advanced_mode)
                {
                    if (!cbSubarray.Checked)
                    {
                        // The integration value is compared with a floor of MIN_FRAME times the
                        // counter count. Below the floor the frame is padded up to it, and the gap
                        // is shown as dead time.
                        if (hbHwIntegAdv.Value < (OKelly.MIN_FRAME * (double)udNcounters.Value))
                        {
                            // Padded case: the frame time is the floor times the binning. For
                            // example, with a floor of F and binning 3 the frame time is 3F,
                            // whatever the smaller integration value is.
                            totalFrameTimeValue = ((OKelly.MIN_FRAME * (double)udNcounters.Value) * (double)nBinnAdv.Value);
                            // The dead time is the unused part of one floor-length frame, (floor -
                            // integration), shown in time units.
                            lInterFrame.Text = "Inter-frame dead-time: " + FormatNumber(((OKelly.MIN_FRAME * (double)udNcounters.Value) - hbHwIntegAdv.Value) * OKelly.CLK_PER);
                        }
                        else
                        {
                            // At or above the floor the integration value sets the frame length
                            // directly, and only binning multiplies it.
                            totalFrameTimeValue = hbHwIntegAdv.Value * (double)nBinnAdv.Value;
                            // When no padding is needed the dead-time label shows the fixed 0.04
                            // value rather than a computed one.
                            lInterFrame.Text = "Inter-frame dead-time: " + FormatNumber(0.04);

                        }
                    }
                    else
                    {

                        // In subarray mode the floor depends on the row count as rows*32+16. For
                        // example, 4 rows gives 144. An integration of 100 is then padded to 144,
                        // and with binning 2 the frame time is 288 with a dead time of 44 counts.
                        if (hbHwIntegAdv.Value < ((int)(udRows.Value * 32 + 16)))
                        {
                            totalFrameTimeValue = ((int)(udRows.Value * 32 + 16) * (double)nBinnAdv.Value);
                            lInterFrame.Text = "Inter-frame dead-time: " + FormatNumber((((int)(udRows.Value * 32 + 16)) - hbHwIntegAdv.Value) * OKelly.CLK_PER);
                        }
                        else
                        {
                            totalFrameTimeValue = hbHwIntegAdv.Value * (double)nBinnAdv.Value;
                            lInterFrame.Text = "Inter-frame dead-time: " + FormatNumber(0.04);
                        }
                    }
                    // totacq is a form field, so other members see the latest total acquisition
                    // length in counts.
                    totacq = totalFrameTimeValue * (double)nFramesAdv.Value;
                    // The frame rate is 1e8 divided by the frame time. With the frame time of 288
                    // above it shows about 347,222.22, formatted with two decimals in the UI
                    // culture.
                    lFrameRate.Text = "Frame rate: " + (1e8 / totalFrameTimeValue).ToString("N2", CultureInfo.CurrentUICulture) + " frames/s";
                    lTotAcq.Text = "Total acquisition time: " + FormatNumber(totacq * OKelly.CLK_PER);
                }
                else
                {
                    // Normal mode has no padding or binning: the exposure scrollbar value is the
                    // frame time.
                    totalFrameTimeValue = hbExpTimeNorm.Value;
                    // The normal-mode frame rate is taken from the scrollbar directly. This gives
                    // the same result as dividing by totalFrameTimeValue.
                    lFrameRate.Text = "Frame rate: " + (1e8 / hbExpTimeNorm.Value).ToString("N2", CultureInfo.CurrentUICulture) + " frames/s";
                    lInterFrame.Text = "Inter-frame dead-time: " + FormatNumber(0.04);
                    // The total is the exposure times the frame count from the normal-mode frame
                    // counter.
                    totacq = totalFrameTimeValue * (double)nFramesNorm.Value;
                }


                // This write covers both modes. In normal mode it is the only place lTotAcq gets
                // the total.
                lTotAcq.Text = "Total acquisition time: " + FormatNumber(totacq * OKelly.CLK_PER);
                // Shows one frame's length, including padding and binning, converted with CLK_PER.
                lTotFrame.Text = "Total frame time: " + FormatNumber(totalFrameTimeValue * OKelly.CLK_PER);

                // FLIM mode takes its frame time from bp.ok.FLIMFrameTime instead of the controls.
                // It overwrites the frame, rate and total labels written above and clears the
                // dead-time text.
                if (cbFLIM.Checked)
                {
                    lTotFrame.Text = "FLIM frame time: " + FormatNumber(bp.ok.FLIMFrameTime * OKelly.CLK_PER);
                    lInterFrame.Text = "";
                    lFrameRate.Text = "FLIM Frame rate: " + (1e8 / (bp.ok.FLIMFrameTime)).ToString("N2", CultureInfo.CurrentUICulture) + " frames/s";
                    // Here totacq is set to a bare frame count. After this block the shared field
                    // holds a number of frames, not a time.
                    if (Advanced_mode)
                        totacq = (double)nFramesAdv.Value;
                    else
                        totacq = (double)nFramesNorm.Value;
                    // Frame count times FLIMFrameTime times CLK_PER gives the displayed FLIM
                    // acquisition time.
                    lTotAcq.Text = "Total FLIM acquisition time: " + FormatNumber(totacq * bp.ok.FLIMFrameTime * OKelly.CLK_PER);
                    // GateBinWidth is shown with two fixed decimals in the default culture, unlike
                    // the other labels, which pass CultureInfo.CurrentUICulture.
                    lFLIMbin.Text = "FLIM mode bin width: " + bp.ok.GateBinWidth.ToString("F2") + " ps";
                    // The percentage in nFLIMLength goes to bp.ok.GetGate with gate index 1. The
                    // result divided by 100 and multiplied by 20 is shown in ns.
                    lFLIMLength.Text = "FLIM gate width % = " + ((20 * (bp.ok.GetGate(1, (short)nFLIMLength.Value) / 100.0))).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
                }
                // A sync frequency is computed only when frame-sync output is selected. Otherwise
                // the label shows a fixed frequency text.
                if (rbFrameSync.Checked)
                {
                    if (!cbSubarray.Checked)
                    {

                        //compute sync freq;
                        if (Advanced_mode)
                        {
                            // This uses the same floor test as the frame-time block, so the
                            // frequency follows the padded frame length when the integration is
                            // below the floor.
                            if (hbHwIntegAdv.Value < (OKelly.MIN_FRAME * udNcounters.Value))
                                lSyncFreq.Text = "Freq: " + ((1e8 / (double)(1.04e6 * (double)udNcounters.Value))).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                            else
                                lSyncFreq.Text = "Freq: " + ((1e8 / hbHwIntegAdv.Value) / 1000.0).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                        }
                        else
                        {
                            lSyncFreq.Text = "Freq: " + ((1e8 / (1.04e6 * (double)udNcounters.Value))).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                        }
                    }
                    else
                    {

                        //compute sync freq;
                        if (Advanced_mode)
                        {
                            // Subarray sync frequency: 1e8 over the padded length, divided by
                            // 1000. For 4 rows with integration below 144, this is 1e8/144/1000,
                            // about 694.444 with three decimals.
                            if (hbHwIntegAdv.Value < (udRows.Value * 32 + 16))
                                lSyncFreq.Text = "Freq: " + ((1e8 / ((int)(udRows.Value * 32 + 16))) / 1000.0).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                            else
                                lSyncFreq.Text = "Freq: " + ((1e8 / hbHwIntegAdv.Value) / 1000.0).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                        }
                        else
                        {
                            // Normal mode with a subarray always uses the row-derived floor,
                            // because no integration scrollbar applies.
                            lSyncFreq.Text = "Freq: " + ((1e8 / ((int)(udRows.Value * 32 + 16))) / 1000.0).ToString("F3", CultureInfo.CurrentUICulture) + " kHz";
                        }
                    }
                }
                else
                {
                    // Gate-clock sync, or any case where frame sync is not selected, shows a
                    // constant frequency text.
                    lSyncFreq.Text = " Freq. 50 MHz";
                }




            }
            ));
        }

        /// <summary>
        /// Event handler driven by acquisition state changes. The EventArgs must really be a
        /// SetEnableButtonsArgs, or the cast inside the delegate throws InvalidCastException on the
        /// UI thread. Settings-dependent enables are resolved first, then the switch applies
        /// state-specific enables. Where the two overlap, the switch's values win because it runs
        /// last.
        /// </summary>
        public void setEnableButtons(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(
                delegate ()
                {
                    // The payload carries both the new GUI state and whether frames are 16-bit.
                    // Both decide the limits and labels below.
                    SetEnableButtonsArgs SEBArgs = (SetEnableButtonsArgs)e;
                    // Stores the state in the form's State member, so other code can read what the
                    // controls currently reflect.
                    State = SEBArgs.state;

                    lBitPixel.Text = SEBArgs.Data16Bit ? "Bit per pixel: 16" : "Bit per pixel: 8";

                    // The division of the 16-bit image budget applies only to full-array 16-bit
                    // data. Half-array or 8-bit data falls to the else branch.
                    if (SEBArgs.Data16Bit && !cbHalfArray.Checked)
                    {
                        if (!cbFLIM.Checked)
                        {
                            // The 16-bit budget is shared among counters. For example, with 3
                            // counters each frame counter's Maximum becomes MAX_IM16BIT / 3, as a
                            // decimal quotient.
                            nFramesNorm.Maximum = MAX_IM16BIT / udNcounters.Value;
                            nFramesAdv.Maximum = MAX_IM16BIT / udNcounters.Value;
                        }
                        else
                        {
                            // In FLIM mode the budget is shared among the FLIM steps instead of
                            // the counters.
                            nFramesNorm.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                            nFramesAdv.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                        }
                    }
                    else
                    {
                        // 8-bit or half-array data without FLIM gets the full MAX_IM8BIT frame
                        // limit.
                        if (!cbFLIM.Checked)
                        {
                            nFramesNorm.Maximum = MAX_IM8BIT;
                            nFramesAdv.Maximum = MAX_IM8BIT;
                        }
                        else
                        {
                            // FLIM keeps the 16-bit budget divided by steps even when the data is
                            // 8-bit or half-array.
                            nFramesNorm.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                            nFramesAdv.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                        }
                    }

                    // Gates 2 and 3 start disabled and are re-enabled below only under their
                    // counter and exclusivity conditions. Length and gap fields follow the gate
                    // checkboxes.
                    cbGate2En.Enabled = false;
                    cbGate3En.Enabled = false;
                    udLen2.Enabled = cbGate2En.Checked | cbGate3En.Checked;
                    udGap1.Enabled = cbGate2En.Checked | cbGate3En.Checked;
                    udLen3.Enabled = cbGate3En.Checked;
                    udGap2.Enabled = cbGate3En.Checked;

                    // Counts the active counters for the file-size estimate: 1 by default, 2 with
                    // counter 2, and 3 whenever counter 3 is checked, even if counter 2 is not.
                    int numCounters = 1;

                    if (cbCounter2.Checked)
                    {
                        numCounters = 2;
                        // Gate 2 may be turned on only while gates 1 and 3 are off, which keeps
                        // the three fine gates mutually exclusive.
                        if ((!cbGate1En.Checked) && (!cbGate3En.Checked))
                            cbGate2En.Enabled = true;
                        udLen2.Enabled = cbGate2En.Checked | cbGate3En.Checked;
                        udGap1.Enabled = cbGate2En.Checked | cbGate3En.Checked;
                    }
                    else
                    {
                        cbGate2En.Enabled = false;
                        udLen2.Enabled = false;
                        udGap1.Enabled = false;
                    }

                    // Counter 3 takes over from counter 2: gate 3 is offered only when gates 1 and
                    // 2 are off, and gate 2 is disabled even if counter 2 enabled it above.
                    if (cbCounter3.Checked)
                    {
                        numCounters = 3;
                        if ((!cbGate1En.Checked) && (!cbGate2En.Checked))
                            cbGate3En.Enabled = true;
                        // This runs after the counter-2 block, so with both counters checked gate
                        // 2 always ends up disabled.
                        cbGate2En.Enabled = false;
                        udLen3.Enabled = cbGate3En.Checked;
                        udGap2.Enabled = cbGate3En.Checked;
                    }
                    else
                    {
                        cbGate3En.Enabled = false;
                        udLen3.Enabled = false;
                        udGap2.Enabled = false;
                    }


                    // Gate 1's length and shift stay editable whenever any fine gate is on,
                    // because gates 2 and 3 also use them.
                    udLen1.Enabled = cbGate1En.Checked | cbGate2En.Checked | cbGate3En.Checked;
                    udShift1.Enabled = cbGate1En.Checked | cbGate2En.Checked | cbGate3En.Checked;
                    // The cbEnDTC option is unavailable while gate 2 or 3 is checked. With gate 1
                    // alone, or no gate, it can be chosen.
                    if (cbGate2En.Checked || cbGate3En.Checked)
                        cbEnDTC.Enabled = false;
                    else
                        cbEnDTC.Enabled = true;


                    // Bytes per pixel for the file-size estimate: 2 for 16-bit data and 1
                    // otherwise.
                    int bytesPerPixel = SEBArgs.Data16Bit ? 2 : 1;
                    // Uses whichever frame counter belongs to the current mode, as updateLabel
                    // does.
                    int nFrames = Advanced_mode ? (int)nFramesAdv.Value : (int)nFramesNorm.Value;
                   

                    // Only one of the following branches runs, in priority order: FLIM, then fine
                    // gates, then coarse gates, then subarray, then plain imaging.
                    if (cbFLIM.Checked)
                    {
                        // The FLIM estimate is pixels times bytes times frames times FLIM steps,
                        // divided by 1,048,576 for MiB. For example, 1,048,576 pixels, 2 bytes, 10
                        // frames and 4 steps give 80.00 MiB.
                        lFileSize.Text = "FLIM Snap file size: " + ((double)(imp.Npixel * bytesPerPixel * nFrames * nFLIMsteps.Value) / (1024.0 * 1024.0)).ToString("N2", CultureInfo.CurrentUICulture) + " MiB";
                        cbSyncOut.Enabled = false;
                        cbGate1En.Enabled = false;
                        cbGate2En.Enabled = false;
                        cbGate3En.Enabled = false;
                        rbGateClock.Enabled = false;
                        rbFrameSync.Enabled = false;
                   
                        cbCounter2.Enabled = false;
                        cbSubarray.Enabled = false;
                        // FLIM cannot coexist with a subarray, so the box is cleared as well as
                        // disabled. Setting Checked to false raises its CheckedChanged event if
                        // the value changes.
                        cbSubarray.Checked = false;
                        
                    } else
                    if (cbGate1En.Checked || cbGate2En.Checked || cbGate3En.Checked)
                    {
                        // With a fine gate on, the estimate multiplies by the counter count from
                        // above. For example, 1,048,576 pixels, 1 byte, 10 frames and 2 counters
                        // give 20.00 MiB.
                        lFileSize.Text = "Snap file size: " + ((imp.Npixel * bytesPerPixel * nFrames * numCounters) / (1024.0 * 1024.0)).ToString("N2", CultureInfo.CurrentUICulture) + " MiB";
                        cbSyncOut.Enabled = true;
                        cbFLIM.Enabled = false;
                        cbSubarray.Enabled = false;
                        cbSubarray.Checked = false;


                        // Both sync-output modes are enabled only when sync output is on. In this
                        // branch they are never disabled when it is off.
                        if (cbSyncOut.Checked)
                        {
                            rbGateClock.Enabled = true;
                            rbFrameSync.Enabled = true;
                        }

                    }
                    else
                    if (cbCoarseGate1.Checked || cbCoarseGate2.Checked || cbCoarseGate3.Checked)
                    {
                        // Coarse gates use the same size estimate as the fine gates and lock out
                        // all fine gates, FLIM and the subarray.
                        lFileSize.Text = "Snap file size: " + ((imp.Npixel * bytesPerPixel * nFrames * numCounters) / (1024.0 * 1024.0)).ToString("N2", CultureInfo.CurrentUICulture) + " MiB";
                        cbSyncOut.Enabled = true;
                        cbGate1En.Enabled = false;
                        cbGate2En.Enabled = false;
                        cbGate3En.Enabled = false;
                        cbFLIM.Enabled = false;
                        cbSubarray.Enabled = false;
                        cbSubarray.Checked = false;


                        // Sync mode selection follows the sync-output checkbox in both directions
                        // here.
                        if (cbSyncOut.Checked)
                        {
                            rbGateClock.Enabled = true;
                            rbFrameSync.Enabled = true;
                        }
                        else
                        {
                            rbGateClock.Enabled = false;
                            rbFrameSync.Enabled = false;
                        }

                        // Counter 2 is offered again only while counter 3 is off.
                        if (!cbCounter3.Checked)
                        {
                            cbCounter2.Enabled = true;
                        }

                    }
                    else
                    if (cbSubarray.Checked)
                    {
                        // A subarray excludes FLIM and counter 2. Gating checkboxes keep whatever
                        // enable state the counter logic above gave them.
                        lFileSize.Text = "Snap file size: " + ((imp.Npixel * bytesPerPixel * nFrames * numCounters) / (1024.0 * 1024.0)).ToString("N2", CultureInfo.CurrentUICulture) + " MiB";
                        cbSyncOut.Enabled = true;
                        cbFLIM.Enabled = false;
                        cbCounter2.Enabled = false;
                       
                    }
                    else
                    {

                        // Plain imaging: no FLIM, gate, coarse gate or subarray is selected, so
                        // most options are offered again.
                        lFileSize.Text = "Snap file size: " + ((imp.Npixel * bytesPerPixel * nFrames * numCounters) / (1024.0 * 1024.0)).ToString("N2", CultureInfo.CurrentUICulture) + " MiB";
                        cbSyncOut.Enabled = true;
                        cbGate1En.Enabled = true;
                        // The subarray option is offered only with a single pixel counter path,
                        // that is, while counter 2 is unchecked.
                        if (!cbCounter2.Checked)
                        {
                            cbSubarray.Enabled = true;
                        }
                        

                        // FLIM is offered only with exactly one counter.
                        if (udNcounters.Value == 1)
                        {
                            cbFLIM.Enabled = true;
                        }
                        
                        

                        // Sync mode selection follows the sync-output checkbox.
                        if (cbSyncOut.Checked)
                        {
                            rbGateClock.Enabled = true;
                            rbFrameSync.Enabled = true;
                          
                        }
                        else
                        {
                            rbGateClock.Enabled = false;
                            rbFrameSync.Enabled = false;
                        }


                        if (!cbCounter3.Checked)
                        {
                            cbCounter2.Enabled = true;
                        }

                    }


                    

                    // State-specific pass. Each case sets its own enables for the main buttons and
                    // panels, and a state not listed leaves the settings-based results unchanged.
                    switch (SEBArgs.state)
                    {
                        case GUIState.Idle:
                        case GUIState.Idle_afterLive:
                        case GUIState.Idle_afterFLIMLive:
                            // Idle states, including those after live or FLIM live, restore the
                            // start-style buttons and open the settings panels.
                            Cursor = Cursors.Arrow;


                            
                            bSnap.Enabled = true;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;

                            bRecallSettings.Enabled = true;
                            bSaveSettings.Enabled = true;

                            if (cbFLIM.Checked)
                            {
                                bLive.Enabled = true;
                                bLoadBG.Enabled = false;
                                bLive.BackgroundImage = global::HermesView.Properties.Resources.live; 
                                bSaveHermes.BackgroundImage = global::HermesView.Properties.Resources.saveFLIM;
                            }
                            else
                            {
                                // A subarray allows live mode only for 1, 2, 4 or 8 rows. Without
                                // a subarray live mode is always allowed. For example, 3 rows
                                // disables bLive.
                                if (udRows.Value == 1 || udRows.Value == 2 || udRows.Value == 4 || udRows.Value == 8 || !cbSubarray.Checked)
                                {
                                    bLive.Enabled = true;
                                }
                                else
                                {
                                    bLive.Enabled = false;
                                }
                                                                
                                bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                                bLoadBG.Enabled = true;
                                bLoadBG.BackgroundImage = global::HermesView.Properties.Resources.BG_subt;
                                bSaveHermes.BackgroundImage = global::HermesView.Properties.Resources.saveHermes;
                            }
                            bContAcq.Enabled = true;
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.contacq;
                            
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            toolTip1.SetToolTip(this.bContAcq, "Start continuos Acquisition");

                            // Background subtraction can be switched on only after a background
                            // has been loaded, which is tracked by BgSubtLoad.
                            if (BgSubtLoad)
                                cbBGSubt.Enabled = true;
                            else
                                cbBGSubt.Enabled = false;

                            pCButtons.Enabled = true;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = true;
                            pCSettings.Enabled = true;
                            gbDisplay.Enabled = true;
                            pSyncOut.Enabled = true;
                            comboSyncIn.Enabled = true;

                            udMultiSyncFrames.Enabled = true;

                            // The frame slider is reset to a single position while idle. Value is
                            // set before Maximum, so Value never exceeds the new Maximum.
                            hbImSlide.Value = 0;
                            hbImSlide.Maximum = 0;

                            // FLIM is re-offered only when no gate or coarse gate is on, there is
                            // one counter and no subarray. This matches the conditions of the
                            // settings pass.
                            if (!cbGate1En.Checked && !cbGate2En.Checked && !cbGate3En.Checked && !cbCoarseGate1.Checked
                                && !cbCoarseGate2.Checked && !cbCoarseGate3.Checked && udNcounters.Value == 1 && !cbSubarray.Checked)
                                cbFLIM.Enabled = true;

                            break;

                        // Live states turn bLive into a stop button and lock out snap, continuous
                        // acquisition and settings save or recall. Gating and display settings
                        // stay adjustable.
                        case GUIState.StartLive:
                        case GUIState.Live:
                        case GUIState.FLIMLive:

                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = false;
                            bContAcq.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;
                            bLoadBG.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.stop;
                            bLive.Enabled = true;
                            toolTip1.SetToolTip(this.bLive, "Stop live mode");

                            if (BgSubtLoad)
                                cbBGSubt.Enabled = true;
                            else
                                cbBGSubt.Enabled = false;

                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = true;
                            pCSettings.Enabled = true;
                            gbDisplay.Enabled = true;
                            pSyncOut.Enabled = true;
                            // The sync input source and multi-sync frame count are frozen while
                            // live.
                            comboSyncIn.Enabled = false;
                            udMultiSyncFrames.Enabled = false;
                            cbFLIM.Enabled = false;

                            break;

                        // Waiting for a trigger: bContAcq shows the wait image and stays enabled
                        // with a stop tooltip, so the wait can be cancelled. Every settings panel
                        // is disabled.
                        case GUIState.ContAcqWaitTrigger:
                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;

                            bLive.Enabled = false;
                            bLoadBG.Enabled = false;
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.wait;
                            bContAcq.Enabled = true;
                            toolTip1.SetToolTip(this.bContAcq, "Stop Continuos Acquisition");

                            if (BgSubtLoad)
                                cbBGSubt.Enabled = true;
                            else
                                cbBGSubt.Enabled = false;
                            cbBGSubt.Enabled = false;

                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;

                        // Running continuous acquisition: bContAcq becomes the stop control and
                        // all settings panels are locked.
                        case GUIState.StartContAcq:
                        case GUIState.ContAcq:

                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;

                            bLive.Enabled = false;
                            bLoadBG.Enabled = false;
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.stop;
                            bContAcq.Enabled = true;
                            toolTip1.SetToolTip(this.bContAcq, "Stop Continuos Acquisition");

                            if (BgSubtLoad)
                                cbBGSubt.Enabled = true;
                            else
                                cbBGSubt.Enabled = false;
                            cbBGSubt.Enabled = false;

                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;

                        // Snap in progress: the cursor shows waiting and bSnap shows the stop
                        // image while disabled, so no other acquisition control can be used.
                        case GUIState.Snap:
                        case GUIState.SnapTriggered:
                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.WaitCursor;
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.contacq;
                            bContAcq.Enabled = false;
                            bSnap.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.stop;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");

                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;
                        // Playback of recorded frames: only the display panels and settings save
                        // or recall are available.
                        case GUIState.Play:
                            bRecallSettings.Enabled = true;
                            bSaveSettings.Enabled = true;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            // pDisplay is enabled only in the Play and Display states.
                            pDisplay.Enabled = true;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = true;
                            pSyncOut.Enabled = false;
                            comboSyncIn.Enabled = false;
                            udMultiSyncFrames.Enabled = false;
                            bContAcq.Enabled = false;
                            break;

                        // Background frame acquisition: bLoadBG shows the stop image but is
                        // disabled, and all other acquisition controls are locked until the state
                        // changes.
                        case GUIState.GetBgFrame:
                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.WaitCursor;
                            bSnap.Enabled = false;
                            bLoadBG.BackgroundImage = global::HermesView.Properties.Resources.stop;
                            bLoadBG.Enabled = false;
                            bContAcq.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;

                        // Snap armed and waiting for a trigger: bSnap shows the wait image and
                        // stays enabled, while everything else is locked.
                        case GUIState.SnapWaitTrigger:
                            bRecallSettings.Enabled = false;
                            bSaveSettings.Enabled = false;
                            Cursor = Cursors.Arrow;
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.contacq;
                            bContAcq.Enabled = false;
                            bSnap.Enabled = true;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.wait;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");

                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;

                        // After a triggered snap wait is stopped, bSnap shows the stop image and
                        // is enabled. Settings save and recall are allowed again.
                        case GUIState.StopWaitTrigger:
                            bRecallSettings.Enabled = true;
                            bSaveSettings.Enabled = true;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = true;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.stop;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;

                            break;

                        // Display state after an acquisition: mirrors the idle setup, including
                        // the subarray row rule for live mode, but also enables pDisplay.
                        case GUIState.Display:

                            bRecallSettings.Enabled = true;
                            bSaveSettings.Enabled = true;
                            Cursor = Cursors.Arrow;
                            bSnap.Enabled = true;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;
                            
                            

                            // In FLIM mode the save button shows the FLIM image and background
                            // loading is unavailable.
                            if (cbFLIM.Checked)
                            {
                                bLive.Enabled = true;
                                bLoadBG.Enabled = false;
                                bSaveHermes.BackgroundImage = global::HermesView.Properties.Resources.saveFLIM;

                            }
                            else
                            {
                                if (udRows.Value == 1 || udRows.Value == 2 || udRows.Value == 4 || udRows.Value == 8 || !cbSubarray.Checked)
                                {
                                    bLive.Enabled = true;
                                }
                                else
                                {
                                    bLive.Enabled = false;
                                }
                                                               
                                bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                                bLoadBG.Enabled = true;
                                bLoadBG.BackgroundImage = global::HermesView.Properties.Resources.BG_subt;
                                bSaveHermes.BackgroundImage = global::HermesView.Properties.Resources.saveHermes;
                            }

                            // The live and continuous-acquisition buttons get their start images
                            // and tooltips back, replacing any stop or wait images from earlier
                            // states.
                            bContAcq.Enabled = true;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            bContAcq.BackgroundImage = global::HermesView.Properties.Resources.contacq;
                            toolTip1.SetToolTip(this.bContAcq, "Start continuos acquisition");

                            if (BgSubtLoad)
                                cbBGSubt.Enabled = true;
                            else
                                cbBGSubt.Enabled = false;

                            pCButtons.Enabled = true;
                            pDisplay.Enabled = true;
                            gbGating.Enabled = true;
                            pCSettings.Enabled = true;
                            gbDisplay.Enabled = true;
                            pSyncOut.Enabled = true;
                            comboSyncIn.Enabled = true;
                            udMultiSyncFrames.Enabled = true;

                            break;

                        // Saving: the cursor shows waiting and all acquisition controls and panels
                        // are disabled, except settings save and recall.
                        case GUIState.Save:

                            bRecallSettings.Enabled = true;
                            bSaveSettings.Enabled = true;
                            Cursor = Cursors.WaitCursor;
                            bSnap.Enabled = false;
                            bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
                            toolTip1.SetToolTip(this.bLive, "Start live mode");
                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;
                            comboSyncIn.Enabled = false;
                            udMultiSyncFrames.Enabled = false;

                            break;

                        // Any other state leaves the enables from the settings pass and from
                        // earlier calls as they are.
                        default:
                            break;
                    }
                    // ResetSnap is a flag shared with other code. When set, the frame slider is
                    // resized to the new snap length once, and the flag is then cleared.
                    if (ResetSnap)
                    {
                        hbImSlide.Value = 0;

                        // The slider range is zero-based. For example, SnapNFrames = 5 gives
                        // Maximum 4, and 0 frames gives Maximum 0.
                        if (SnapNFrames >= 1)
                            hbImSlide.Maximum = (int)SnapNFrames - 1;
                        else
                            hbImSlide.Maximum = 0;

                        lActualFrame.Text = "Frame number:  1";

                        // Clearing the flag keeps later calls from resetting the slider position
                        // the user has chosen.
                        ResetSnap = false;
                    }

                    // Invalidate queues a repaint of the form, so image-dependent drawing reflects
                    // the new state.
                    this.Invalidate();
                }));
            }
        #endregion
    }
}
