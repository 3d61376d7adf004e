/*
 * Handles the controls that set how many counter windows are open, whether FLIM mode is on, how
 * the image is oriented and whether continuous acquisition runs, and keeps the child windows
 * docked to the right of the main form. The fields c, c2, c3, flim and countsTime hold the child
 * windows. Each is created and shown when its checkbox is turned on, and closed, disposed and set
 * to null when it is turned off. The layout code tests these fields for null to choose a layout.
 * Most handlers finish by calling sendCommandsBPProcess and, where image shape or bit depth may
 * change, SendUpdateBitmapSettings. The SetPos_ methods place the children from the main form's
 * position and height, while MoveMainWindow does the reverse and places the main form from where a
 * child was dragged.
 */
using System;
using System.Windows.Forms;
namespace HermesView
{
    public partial class HermesView : System.Windows.Forms.Form
	{
        /// <summary>
        /// Acts as a start/stop toggle. While acquisition is running or waiting for a trigger, it
        /// only asks bp to stop. Otherwise it confirms, asks for a file name and asks bp to start.
        /// Every request goes to bp.SetViewMode as a BufferSettings.
        /// </summary>
        private void bContAcq_Click(object sender, System.EventArgs e)
        {
            // The request starts with Idle as both state and return state, and the branches below
            // overwrite what they need.
            BufferSettings b = new BufferSettings(GUIState.Idle);
            b.SetReturnState(GUIState.Idle);

            // Stopping needs no confirmation or file, so the return state stays Idle.
            if (this.State == GUIState.ContAcq || this.State == GUIState.ContAcqWaitTrigger)
            {
                b.State = GUIState.StopContAcq;
                bp.SetViewMode(b);
                
            }
            else
            {
                DialogResult result;               
                // SnapNFrames above zero means frames are held that would be lost. The dialog
                // defaults to No (Button2), so pressing Enter cancels the start.
                if (SnapNFrames > 0)
                {
                    result = MessageBox.Show("The acquired data were not saved. If you continue, the saved data will be lost. Do you want to procede anyway?",
                        "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                }
                else
                {
                    result = DialogResult.Yes;
                }                
                if (result == DialogResult.Yes)
                {
                    // The FLIM checkbox picks the file type: an .hrmf name for FLIM sequences and
                    // an .hrm name otherwise.
                    if ( cbFLIM.Checked == true )
                    {
                        saveContAcq.FileName = "FLIMseq_contacq";
                        saveContAcq.Filter = "hrmf file|*.hrmf";
                    }
                    else
                    {
                        saveContAcq.FileName = "contacq";
                        saveContAcq.Filter = "hermes file|*.hrm";
                    }
                    // Cancelling the save dialog abandons the start, and nothing is sent to bp.
                    if (saveContAcq.ShowDialog() != DialogResult.Cancel)
                    {
                        lFileSize.Visible = false;
                        lReadBytes.Visible = true;
                        b.SetReturnState(GUIState.Idle);

                        // The byte counter is reset and the current settings are sent before the
                        // start request, so acquisition begins with the settings shown in the
                        // form.
                        total_read_bytes = 0;
                        sendCommandsBPProcess();
                        // Sync input index 0 starts at once; any other index makes bp wait for a
                        // trigger first.
                        b.State = comboSyncIn.SelectedIndex == 0 ? GUIState.StartContAcq : GUIState.ContAcqWaitTrigger;

                        b.saveFileName = saveContAcq.FileName;
                        b.FLIM = cbFLIM.Checked;
                        // Both branches set the return state to ContAcq. Only the trigger branch
                        // also records the current state in StateDuringWaitForTrigger.
                        if (comboSyncIn.SelectedIndex != 0)
                        {
                            StateDuringWaitForTrigger = this.State;
                            b.SetReturnState(GUIState.ContAcq);
                        }
                        else
                        {
                            b.SetReturnState(GUIState.ContAcq);
                        }
                        bp.SetViewMode(b);
                    }

                }
            }
            
        }

        /// <summary>
        /// Changing bit depth needs both the acquisition commands and the bitmap settings resent,
        /// with the commands first.
        /// </summary>
        private void cbForce8bit_CheckedChanged(object sender, System.EventArgs e)
        {            
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();            
        }

        /// <summary>
        /// Switches between full and half array readout. The image shape changes, so every open
        /// child window is resized, has its pixel data and marks cleared, and has its image
        /// orientation rebuilt and rezoomed before the settings are resent.
        /// </summary>
        private void cbHalfArray_CheckedChanged(object sender, System.EventArgs e)
        {            
            // Only turning half array off halves the frame count limits; turning it on leaves them
            // unchanged.
            if (cbHalfArray.Checked == false)
            {
                nFramesNorm.Maximum /= 2;
                nFramesAdv.Maximum /= 2;
            }            
            sendCommandsBPProcess();
            // Chooses the layout the same way HermesView_Move does: one window; two when c2 is
            // live and c3 is null; three unless c3 has already been disposed.
            if (c != null) { SetPos_1Win(); }            
            if (c2 != null) { if (c2.IsDisposed == false && c3 == null) { SetPos_2Win(); } }
            if (c2 != null) { if (c3 != null) { if (c3.IsDisposed == true) { SetPos_2Win(); } else { SetPos_3Win(); } } }
            // Stored FLIM and counts-versus-time pixel data belong to the old image size, so they
            // are zeroed after repositioning.
            if (flim != null)
            {
                SetPos_FLIMWin();
                Array.Clear(flim.pixelx, 0, flim.pixelx.Length);
                Array.Clear(flim.pixely, 0, flim.pixely.Length);
            }
            if (countsTime != null)
            {
                SetPos_CountsTimeWin();
                Array.Clear(countsTime.pixelx, 0, countsTime.pixelx.Length);
                Array.Clear(countsTime.pixely, 0, countsTime.pixely.Length);
                Array.Clear(countsTime.counter, 0, countsTime.counter.Length);
            }
            // Without rotation the flags are passed as (!flip horizontal, flip vertical). With
            // rotation the else branch swaps them to (flip vertical, !flip horizontal). Only imp
            // receives the subarray flag and the row count.
            if (rotation == false)
            {
                imp.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked,
                    rotation, cbHalfArray.Checked,
                    cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                    imp2.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked,
                        rotation, cbHalfArray.Checked);
                if (c3 != null)
                    imp3.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked,
                        rotation, cbHalfArray.Checked);
            }
            else
            {
                imp.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked,
                    rotation, cbHalfArray.Checked,
                    cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                    imp2.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked,
                        rotation, cbHalfArray.Checked);
                if (c3 != null)
                    imp3.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked,
                        rotation, cbHalfArray.Checked);
            }

            // c is used without a null test from here on, so this handler expects the counter 1
            // window to exist. Clearing the marks before PictureRefresh keeps old mark positions
            // off the resized image.
            Array.Clear(c.markxGraph, 0, c.markxGraph.Length);
            Array.Clear(c.markyGraph, 0, c.markyGraph.Length);
            c.PictureRefresh();
            c.Set_Autozoom();
            if (c2 != null)
            {
                Array.Clear(c2.markxGraph, 0, c2.markxGraph.Length);
                Array.Clear(c2.markyGraph, 0, c2.markyGraph.Length);
                c2.PictureRefresh();
                c2.Set_Autozoom();
            }
            if (c3 != null)
            {
                Array.Clear(c3.markxGraph, 0, c3.markxGraph.Length);
                Array.Clear(c3.markyGraph, 0, c3.markyGraph.Length);
                c3.PictureRefresh();
                c3.Set_Autozoom();
            }            
            SendUpdateBitmapSettings();            
        }

        /// <summary>
        /// Keeps the FLIM sweep start + shift × steps within OKelly.MAX_GATE_SHIFT by lowering
        /// steps. It then limits the frame count so that frames times steps stays within
        /// MAX_IM16BIT.
        /// </summary>
        private void nFLIMsteps_ValueChanged(object sender, System.EventArgs e)
        {
            // Rule: start + shift * steps must not exceed 500. Example: start 100, shift 10, steps
            // 50 gives 600, so steps is cut to (500 - 100) / 10 = 40, rounded down to a whole step.
            if (nFLIMstart.Value + nFLIMshift.Value * nFLIMsteps.Value > OKelly.MAX_GATE_SHIFT)
            {
                // Setting Value raises ValueChanged again. That nested call finds the sum within
                // the limit and only resends the settings.
                nFLIMsteps.Value = Math.Floor((OKelly.MAX_GATE_SHIFT - nFLIMstart.Value) / nFLIMshift.Value);
            }
            // Example: with 40 steps the frame limit becomes MAX_IM16BIT / 40, so frames × steps
            // cannot exceed MAX_IM16BIT.
            nFramesNorm.Maximum = MAX_IM16BIT / nFLIMsteps.Value;            
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Turns FLIM mode on or off. Turning it on closes the counts-versus-time window, enables
        /// the sweep controls, opens the FLIM preview docked next to counter 1, scales the frame
        /// limits by the step count and forces the settings FLIM uses. Turning it off closes the
        /// preview and restores the single-window limits and the first gate.
        /// </summary>
        private void cbFLIM_CheckedChanged(object sender, System.EventArgs e)
        {
            // Clearing SnapNFrames means the next continuous acquisition start shows no
            // unsaved-data warning.
            SnapNFrames = 0;
            // Gate 1 and the counts graph are switched off before FLIM opens; their own handlers
            // run if the value changes.
            if (cbGate1En.Checked == true && cbFLIM.Checked == true) { cbGate1En.Checked = false; }
            if (cbGraph.Checked == true && cbFLIM.Checked == true) { cbGraph.Checked = false; }
            if (cbFLIM.Checked == true)
            {
                // FLIM and the counts-versus-time window are not shown together, and cbGraph is
                // also disabled further down.
                if (countsTime != null)
                {
                    countsTime.Close();
                    countsTime.Dispose();
                    countsTime = null;
                }
                
                // FLIM allows the shorter MIN_FRAME integration minimum. The off branch restores
                // MIN_FRAME_ADV.
                hbHwIntegAdv.Minimum = OKelly.MIN_FRAME;
                nFLIMLength.Enabled = true; nFLIMshift.Enabled = true; nFLIMstart.Enabled = true; nFLIMsteps.Enabled = true;
                
                flim = new FLIM_window();
                flim.parent = this; flim.Owner = this;
                SetPos_FLIMWin();                
                flim.Show(); flim.Text = "FLIM preview";
                // Both frame limits are divided by the step count, the same rule
                // nFLIMsteps_ValueChanged keeps.
                nFramesNorm.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                nFramesAdv.Maximum = MAX_IM16BIT / nFLIMsteps.Value;
                lFLIMbin.Visible = true;
                cbCoarseGate1.Enabled = false; cbCoarseGate1.Checked = false;
                cbGraph.Enabled = false;

                // The track checkboxes take the first six palette colours in order. Track 1 starts
                // checked, selected and active.
                flim.cbTrack1.BackColor = ColorPalette[0];
                flim.cbTrack2.BackColor = ColorPalette[1];
                flim.cbTrack3.BackColor = ColorPalette[2];
                flim.cbTrack4.BackColor = ColorPalette[3];
                flim.cbTrack5.BackColor = ColorPalette[4];
                flim.cbTrack6.BackColor = ColorPalette[5];
                flim.cbTrack1.Checked = true;
                flim.rbTrack1.Checked = true; flim.lineIsActive[0] = true;
                // A synthetic click at (0, 0), carrying the currently pressed mouse buttons and a
                // click count of 1, runs counter 1's picture click handling once after the preview
                // opens.
                MouseEventArgs e1 = new MouseEventArgs(MouseButtons, 1, 0, 0, 0);
                c.picture_MouseClick(this, e1);
            }
            else
            {
                // flim is closed without a null test, so this branch expects the preview created
                // by the on branch.
                flim.Close();
                flim.Dispose();
                flim = null;
                c.PictureRefresh();
                hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
                nFLIMLength.Enabled = false; nFLIMshift.Enabled = false; nFLIMstart.Enabled = false; nFLIMsteps.Enabled = false;
                nFramesNorm.Maximum = MAX_IM16BIT;
                nFramesAdv.Maximum = MAX_IM16BIT;
                lFLIMbin.Visible = false;
                cbCoarseGate1.Enabled = true;
                SetPos_1Win();
                cbGraph.Enabled = true;                
                // Reapplies gate 1 from the shift and length controls once FLIM no longer drives
                // the gates.
                UpdateGateSetting(true, (short)udShift1.Value, (ushort)udLen1.Value); 

            }
            // The label shows the integration time as scrollbar value × CLK_PER. It is recomputed
            // here because the new minimum may have moved the value.
            lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);            
            sendCommandsBPProcess();
            // These settings are forced after the commands are sent, and any change fires the
            // controls' own handlers.
            if (cbFLIM.Checked)
            {
                cbCounter2.Checked = false; cbBGSubt.Checked = false; cbSyncOut.Checked = true; rbGateClock.Checked = true;
            }
        }

        /// <summary>
        /// Keeps the sweep within OKelly.MAX_GATE_SHIFT when shift changes, by lowering shift and
        /// leaving start and steps as set.
        /// </summary>
        private void nFLIMshift_ValueChanged(object sender, System.EventArgs e)
        {
            if (nFLIMstart.Value + nFLIMshift.Value * nFLIMsteps.Value > OKelly.MAX_GATE_SHIFT)
            {
                // Same 500 rule, solved for shift. Example: start 100, steps 40, shift 12 gives
                // 580, so shift becomes (500 - 100) / 40 = 10, rounded down.
                nFLIMshift.Value = Math.Floor((OKelly.MAX_GATE_SHIFT - nFLIMstart.Value) / nFLIMsteps.Value);
            }            
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Keeps the sweep within OKelly.MAX_GATE_SHIFT when start changes, by lowering start until
        /// the sum equals the limit exactly.
        /// </summary>
        private void nFLIMstart_ValueChanged(object sender, System.EventArgs e)
        {
            if (nFLIMstart.Value + nFLIMshift.Value * nFLIMsteps.Value > OKelly.MAX_GATE_SHIFT)
            {
                // Example: start 150, shift 10 and steps 40 give 550, so start becomes 500 - 400 =
                // 100.
                nFLIMstart.Value = OKelly.MAX_GATE_SHIFT - nFLIMshift.Value * nFLIMsteps.Value;
            }                           
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Scales the normal-mode exposure scrollbar and its labels by the number of active
        /// counters, 1 to 3. It then limits the frame counts so that frames × counters stays within
        /// MAX_IM16BIT.
        /// </summary>
        private void udNcounters_ValueChanged(object sender, System.EventArgs e)
        {
            // Value is set before the new limits. Example for 2 counters: value 10400, maximum
            // 501280, large change 20800, and both minimum and small change 2 × MIN_FRAME.
            hbExpTimeNorm.Value = 5200 * (ushort)udNcounters.Value;
            hbExpTimeNorm.Minimum = OKelly.MIN_FRAME * (ushort)udNcounters.Value;
            hbExpTimeNorm.Maximum = 250640 * (ushort)udNcounters.Value;
            hbExpTimeNorm.LargeChange = 10400 * (ushort)udNcounters.Value;
            hbExpTimeNorm.SmallChange = OKelly.MIN_FRAME * (ushort)udNcounters.Value;
            lExpTimeNorm.Text = FormatNumber(hbExpTimeNorm.Value * OKelly.CLK_PER);
            // The hardware integration label is 10.4 per counter, for example 31.2 for three
            // counters, formatted by FormatNumber.
            lHwIntegNorm.Text = FormatNumber(10.4 * ((ushort)udNcounters.Value));            
            // These limits replace any limits set earlier from the FLIM step count.
            nFramesNorm.Maximum = MAX_IM16BIT / udNcounters.Value;
            nFramesAdv.Maximum = MAX_IM16BIT / udNcounters.Value;            
            sendCommandsBPProcess();
        }

        /// <summary>
        /// Opens or closes the counter 2 window. Besides the window itself, it sets the counter
        /// count, the coarse gate limits, the display value range for signed or unsigned data and,
        /// if any gate is on, the integration minimum. It then reorients and rezooms counter 2 and
        /// resends the bitmap settings.
        /// </summary>
        private void cbCounter2_CheckedChanged(object sender, System.EventArgs e)
        {
            
            // The four cases map the two checkboxes to udNcounters: neither gives 1, exactly one
            // gives 2, both give 3. A changed value runs udNcounters_ValueChanged before the
            // window work below.
            if (cbCounter2.Checked == true && cbCounter3.Checked == false) {udNcounters.Value = 2; }
            if (cbCounter2.Checked == false && cbCounter3.Checked == false) { udNcounters.Value = 1; }
            if (cbCounter2.Checked == true && cbCounter3.Checked == true) { udNcounters.Value = 3; }
            if (cbCounter2.Checked == false && cbCounter3.Checked == true) { udNcounters.Value = 2; }
            
            if (cbCounter2.Checked == true)
            {                
                // A new window is made on each check, and the palette copy takes its first six
                // colours.
                c2 = new Counter_Window();
                c2.parent = this; c2.Owner = this; c2.counter_number = 2;

                Array.Copy(ColorPalette, c2.ColorList, 6);
                SetPos_2Win();                
                c2.Show(); c2.Text = "Counter 2";
                c2.SetBitmapData(imp2.b);
                
                cbCounter3.Enabled = true;
                cbSignedData.Enabled = true;
                // The coarse gate limits step by 1040 per counter: start 1034, 2074 or 3114, with
                // stop one higher, for one, two or three counters. In advanced mode the limits
                // grow to the integration value minus 6 and minus 5 when that is larger. For
                // example, 3000 with two counters gives start 2994 and stop 2995.
                if (Advanced_mode == true)
                {
                    udCoarseGateStart1.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart2.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart3.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);

                    udCoarseGateStop1.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop2.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop3.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                }
                else
                {
                    udCoarseGateStart1.Maximum = 2074;
                    udCoarseGateStart2.Maximum = 2074;
                    udCoarseGateStart3.Maximum = 2074;

                    udCoarseGateStop1.Maximum = 2075;
                    udCoarseGateStop2.Maximum = 2075;
                    udCoarseGateStop3.Maximum = 2075;
                }
                // Opening counter 2 disables FLIM and subarray mode, and unchecks subarray.
                cbFLIM.Enabled = false;
                cbSubarray.Enabled = false; cbSubarray.Checked = false;
                cbCoarseGate2.Enabled = true;

                // Unsigned data use 0..MAX_IM8BIT for the min and max display controls; signed
                // data use -32768..MAX_IM16BIT.
                if (cbSignedData.Checked == false)
                {
                    c2.udMaxValue.Maximum = MAX_IM8BIT;
                    c2.udMaxValue.Minimum = 0;

                    c2.udMinValue.Maximum = MAX_IM8BIT;
                    c2.udMinValue.Minimum = 0;
                }
                else
                {
                    c2.udMaxValue.Maximum = MAX_IM16BIT;
                    c2.udMaxValue.Minimum = -32768;

                    c2.udMinValue.Maximum = MAX_IM16BIT;
                    c2.udMinValue.Minimum = -32768;
                }

                // The non-short-circuit | evaluates every checkbox. If any gate is enabled, the
                // integration minimum rises to 2080 for two counters (3120 for three) and the
                // commands are resent.
                if (cbCoarseGate1.Checked == true | cbCoarseGate2.Checked == true |
                    cbCoarseGate3.Checked == true | cbGate1En.Checked == true |
                    cbGate2En.Checked == true | cbGate3En.Checked == true)
                {
                    hbHwIntegAdv.Minimum = 2080;                    
                    sendCommandsBPProcess();
                    lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
                }
            }
            else
            {
                // c2 is closed without a null test, so this branch expects the window opened on
                // check.
                c2.Close();
                c2.Dispose();
                c2 = null;                
                SetPos_1Win();
                
                // Counter 3 needs counter 2, so it is unchecked and disabled here. While counter 3
                // is on, its own handler keeps cbCounter2 disabled.
                cbCounter3.Enabled = false; cbCounter3.Checked = false;
                cbSignedData.Enabled = false;

                if (Advanced_mode == true)
                {
                    udCoarseGateStart1.Maximum = Math.Max(1034, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart2.Maximum = Math.Max(1034, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart3.Maximum = Math.Max(1034, hbHwIntegAdv.Value - 6);

                    udCoarseGateStop1.Maximum = Math.Max(1035, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop2.Maximum = Math.Max(1035, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop3.Maximum = Math.Max(1035, hbHwIntegAdv.Value - 5);
                }
                else
                {
                    udCoarseGateStart1.Maximum = 1034;
                    udCoarseGateStart2.Maximum = 1034;
                    udCoarseGateStart3.Maximum = 1034;

                    udCoarseGateStop1.Maximum = 1035;
                    udCoarseGateStop2.Maximum = 1035;
                    udCoarseGateStop3.Maximum = 1035;
                }

                // FLIM becomes available again only when subarray mode is off.
                if (cbSubarray.Checked == false) { cbFLIM.Enabled = true; }
                cbSubarray.Enabled = true; 
                cbCoarseGate2.Enabled = false; cbCoarseGate2.Checked = false;
                if (cbCoarseGate1.Checked == true | cbCoarseGate2.Checked == true |
                    cbCoarseGate3.Checked == true | cbGate1En.Checked == true |
                    cbGate2En.Checked == true | cbGate3En.Checked == true)
                {
                    // With one counter and a gate on, the integration minimum returns to
                    // MIN_FRAME.
                    hbHwIntegAdv.Minimum = OKelly.MIN_FRAME;
                    sendCommandsBPProcess();
                    lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
                }
            }
            if (countsTime != null)
            {
                SetPos_CountsTimeWin();
            }
            // Only c2 is reoriented here, using the same flag order as cbHalfArray_CheckedChanged.
            // When c2 was just closed, nothing is rotated or zoomed.
            if (rotation == false)
            {
                if (c2 != null) { imp2.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);}
            }
            else
            {
                if (c2 != null) { imp2.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked); }
            }
            if (c2 != null) c2.Set_Autozoom();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Mirrors cbCounter2_CheckedChanged for the third counter. While counter 3 is open,
        /// cbCounter2 is disabled, the coarse gate limits use the three-counter values and, with
        /// any gate on, the integration minimum is 3120. Unchecking restores the two-counter values
        /// and layout.
        /// </summary>
        private void cbCounter3_CheckedChanged(object sender, System.EventArgs e)
        {
            
            if (cbCounter2.Checked == true && cbCounter3.Checked == false) { udNcounters.Value = 2; }
            if (cbCounter2.Checked == false && cbCounter3.Checked == false) { udNcounters.Value = 1; }
            if (cbCounter2.Checked == true && cbCounter3.Checked == true) { udNcounters.Value = 3; }
            if (cbCounter2.Checked == false && cbCounter3.Checked == true) { udNcounters.Value = 2; }
            if (cbCounter3.Checked == true)
            {               
                c3 = new Counter_Window();
                
                c3.parent = this; c3.Owner = this;
                // Disabling cbCounter2 stops counter 2 from being removed while counter 3 depends
                // on it.
                cbCounter2.Enabled = false;
                c3.counter_number = 3;                
                Array.Copy(ColorPalette, c3.ColorList, 6);
                SetPos_3Win();
                
                c3.Show(); c3.Text = "Counter 3";
                c3.SetBitmapData(imp3.b);
                if (Advanced_mode == true)
                {
                    udCoarseGateStart1.Maximum = Math.Max(3114, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart2.Maximum = Math.Max(3114, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart3.Maximum = Math.Max(3114, hbHwIntegAdv.Value - 6);

                    udCoarseGateStop1.Maximum = Math.Max(3115, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop2.Maximum = Math.Max(3115, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop3.Maximum = Math.Max(3115, hbHwIntegAdv.Value - 5);
                }
                else
                {
                    udCoarseGateStart1.Maximum = 3114;
                    udCoarseGateStart2.Maximum = 3114;
                    udCoarseGateStart3.Maximum = 3114;

                    udCoarseGateStop1.Maximum = 3115;
                    udCoarseGateStop2.Maximum = 3115;
                    udCoarseGateStop3.Maximum = 3115;
                }
                cbCoarseGate3.Enabled = true;

                if (cbSignedData.Checked == false)
                {
                    c3.udMaxValue.Maximum = MAX_IM8BIT;
                    c3.udMaxValue.Minimum = 0;

                    c3.udMinValue.Maximum = MAX_IM8BIT;
                    c3.udMinValue.Minimum = 0;
                }
                else
                {
                    c3.udMaxValue.Maximum = MAX_IM16BIT;
                    c3.udMaxValue.Minimum = -32768;

                    c3.udMinValue.Maximum = MAX_IM16BIT;
                    c3.udMinValue.Minimum = -32768;
                }
                                
                if (cbCoarseGate1.Checked == true | cbCoarseGate2.Checked == true | 
                    cbCoarseGate3.Checked == true | cbGate1En.Checked == true | 
                    cbGate2En.Checked == true | cbGate3En.Checked == true)
                {
                    // 3120 is 1040 per counter, matching 2080 for two counters.
                    hbHwIntegAdv.Minimum = 3120;
                    sendCommandsBPProcess();
                    lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
                }
            }
            else
            {
                // c3 is closed without a null test. cbCounter2 becomes removable again and the
                // layout falls back to two windows.
                c3.Close();
                c3.Dispose();
                c3 = null;
                cbCounter2.Enabled = true; SetPos_2Win();            
                if (Advanced_mode == true)
                {
                    udCoarseGateStart1.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart2.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);
                    udCoarseGateStart3.Maximum = Math.Max(2074, hbHwIntegAdv.Value - 6);

                    udCoarseGateStop1.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop2.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                    udCoarseGateStop3.Maximum = Math.Max(2075, hbHwIntegAdv.Value - 5);
                }
                else
                {
                    udCoarseGateStart1.Maximum = 2074;
                    udCoarseGateStart2.Maximum = 2074;
                    udCoarseGateStart3.Maximum = 2074;

                    udCoarseGateStop1.Maximum = 2075;
                    udCoarseGateStop2.Maximum = 2075;
                    udCoarseGateStop3.Maximum = 2075;
                }
                cbCoarseGate3.Enabled = false; cbCoarseGate3.Checked = false;
                if (cbCoarseGate1.Checked == true | cbCoarseGate2.Checked == true |
                    cbCoarseGate3.Checked == true | cbGate1En.Checked == true |
                    cbGate2En.Checked == true | cbGate3En.Checked == true)
                {
                    hbHwIntegAdv.Minimum = 2080;
                    sendCommandsBPProcess();
                    lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
                }
            }
            // countsTime sits after the last counter window, so it is moved whenever the counter
            // count changes.
            if (countsTime != null)
            {
                SetPos_CountsTimeWin();
            }
            if (rotation == false)
            {
                if (c3 != null) { imp3.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);}
            }
            else
            {
                if (c3 != null) { imp3.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked); }
            }
            if (c3 != null) c3.Set_Autozoom();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Moves the main form so that a docked child dragged to (x, y) keeps its slot. The child
        /// is identified by its title text, so the titles set when the windows open must match
        /// these literals. blockParentMove is set on every open child before the main form moves.
        /// </summary>
        public void MoveMainWindow(int x, int y, Form form)
        {
            if (c != null) c.blockParentMove = true;
            if (c2 != null) c2.blockParentMove = true;
            if (c3 != null) c3.blockParentMove = true;
            if (flim != null) flim.blockParentMove = true;
            if (countsTime != null) countsTime.blockParentMove = true;
            // Without rotation the children are stacked to the right of the main form. The main
            // form's right edge goes to x, and its top moves up by the child's vertical offset.
            // Example: main height 600 with counter 3 at y 700 puts the main top at 700 - 400 =
            // 300.
            if (rotation == false)
            {
                if (form.Text == "Counter 1")
                    this.SetBounds(x - this.Width, y, this.Width, this.Height);
                // With two counters, counter 2 starts Height/2 below the main top; with three, it
                // starts Height/3 below.
                if (form.Text == "Counter 2" && udNcounters.Value == 2)
                    this.SetBounds(x - this.Width, y - this.Height / 2, this.Width, this.Height);
                if (form.Text == "Counter 2" && udNcounters.Value == 3)
                    this.SetBounds(x - this.Width, y - this.Height / 3, this.Width, this.Height);
                if (form.Text == "Counter 3")
                    this.SetBounds(x - this.Width, y - this.Height * 2 / 3, this.Width, this.Height);
                if (form.Text == "FLIM preview")
                    this.SetBounds(x - this.Width, y - this.Height / 2, this.Width, this.Height);
            }
            else
            {
                // With rotation the children sit side by side. The main form moves left by its own
                // width plus the widths of the windows left of the dragged one. Counter 3
                // subtracts twice its own width, which matches the equal widths SetPos_3Win gives.
                if (form.Text == "Counter 1")
                    this.SetBounds(x - this.Width, y, this.Width, this.Height);
                if (form.Text == "Counter 2" && udNcounters.Value == 2)
                    this.SetBounds(x - this.Width - form.Width, y, this.Width, this.Height);
                if (form.Text == "Counter 2" && udNcounters.Value == 3)
                    this.SetBounds(x - this.Width - form.Width, y, this.Width, this.Height);
                if (form.Text == "Counter 3")
                    this.SetBounds(x - this.Width - form.Width*2, y, this.Width, this.Height);
                if (form.Text == "FLIM preview")
                    this.SetBounds(x - this.Width - c.Width, y, this.Width, this.Height);
            }
            // The counts-versus-time window sits below counter 1 when unrotated and alone;
            // otherwise it follows the counter windows in a row.
            if (form.Text == "Counts vs Time")
            {
                if (rotation == false)
                {
                    if (c2 == null && c3 == null)
                        this.SetBounds(x - this.Width, y - this.Height / 2, this.Width, this.Height);
                    else
                        this.SetBounds(x - this.Width - c2.Width, y, this.Width, this.Height);
                }
                else
                {
                    if (c2 == null && c3 == null) 
                        this.SetBounds(x - this.Width - c.Width, y, this.Width, this.Height);
                    else if (c2 != null && c3 == null) 
                        this.SetBounds(x - this.Width - c.Width - c2.Width, y, this.Width, this.Height);
                    else 
                        this.SetBounds(x - this.Width - c.Width - c2.Width - c3.Width, y, this.Width, this.Height);
                }
            }
            
        }

        /// <summary>
        /// Places counter 1 at the main form's top right corner. Unrotated full array is landscape,
        /// Height × Height/2; rotated full array is portrait, Height/2 × Height; half array is a
        /// Height/2 square in both. Example: a main form at (100, 50) with width 300 and height
        /// 600, unrotated, gives counter 1 at (400, 50) sized 600 × 300.
        /// </summary>
        private void SetPos_1Win()
        {
            if (rotation == false)
            {
                if (cbHalfArray.Checked == false)
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height, this.Height / 2);
                else
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height / 2);                
            }
            else
            {
                if (cbHalfArray.Checked == false)
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height);
                else
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height / 2);
            }
        }

        /// <summary>
        /// In the two-counter layout, unrotated or half array stacks counter 2 under counter 1.
        /// Rotated full array puts them side by side, with counter 2 starting Height/2 further
        /// right.
        /// </summary>
        private void SetPos_2Win()
        {
            if (rotation == false)
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y, this.Height, this.Height / 2);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2, this.Height, this.Height / 2);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height / 2);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2,  this.Height / 2, this.Height / 2);
                }
            }
            else
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height);
                    c2.SetBounds(Location.X + this.Width + this.Height / 2, Location.Y, this.Height / 2, this.Height);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y, this.Height / 2, this.Height / 2);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2,  this.Height / 2, this.Height / 2);
                }
            }
        }

        /// <summary>
        /// The FLIM preview is always Height × Height/2. Unrotated it goes under counter 1; rotated
        /// it goes Height/2 right of the main form's edge, beside counter 1.
        /// </summary>
        private void SetPos_FLIMWin()
        {
            if (rotation == false)
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y, this.Height, this.Height / 2);
                    flim.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2, this.Height, this.Height / 2);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height / 2);
                    flim.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2, this.Height, this.Height / 2);
                }
            }
            else
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height);
                    flim.SetBounds(Location.X + this.Width + this.Height / 2, Location.Y,  this.Height, this.Height / 2);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y, this.Height / 2, this.Height / 2);
                    flim.SetBounds(Location.X + this.Width + this.Height / 2, Location.Y, this.Height, this.Height / 2);
                }
            }
        }
       
        /// <summary>
        /// In the three-counter layout, unrotated full array stacks windows (Height/3)×2 wide and
        /// Height/3 tall. For example, height 600 gives three 400 × 200 windows at y offsets 0, 200
        /// and 400. Rotated full array puts three Height/2 × Height windows side by side at x
        /// offsets 0, Height/2 and Height. Half array stacks Height/3 squares in both orientations.
        /// </summary>
        private void SetPos_3Win()
            {
            if (rotation == false)
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 3 * 2, this.Height / 3);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3,  this.Height / 3 * 2, this.Height / 3);
                    c3.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3 * 2,  this.Height / 3 * 2, this.Height / 3);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 3, this.Height / 3);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3,  this.Height / 3, this.Height / 3);
                    c3.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3 * 2,  this.Height / 3, this.Height / 3);
                }
            }
            else
            {
                if (cbHalfArray.Checked == false)
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 2, this.Height);
                    c2.SetBounds(Location.X + this.Width + this.Height / 2, Location.Y,  this.Height / 2, this.Height);
                    c3.SetBounds(Location.X + this.Width + this.Height, Location.Y,  this.Height / 2, this.Height);
                }
                else
                {
                    c.SetBounds(Location.X + this.Width, Location.Y,  this.Height / 3, this.Height / 3);
                    c2.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3,  this.Height / 3, this.Height / 3);
                    c3.SetBounds(Location.X + this.Width, Location.Y + this.Height / 3 * 2,  this.Height / 3, this.Height / 3);
                }
            }
        }

        /// <summary>
        /// Places the counts-versus-time window, Height × Height/2, based on which counter windows
        /// exist; countsTime must not be null. Unrotated, it sits under counter 1 when that window
        /// is alone, or right of counter 1 otherwise. Rotated, it follows the last counter in the
        /// row.
        /// </summary>
        public void SetPos_CountsTimeWin()
        {
            if (rotation == false)
            {
                if (c2 == null && c3 == null)
                    countsTime.SetBounds(Location.X + this.Width, Location.Y + this.Height / 2,  this.Height, this.Height / 2);
                else
                    countsTime.SetBounds(Location.X + this.Width + c.Width, Location.Y,  this.Height, this.Height / 2);
            }
            else
            {
                if (c2 == null && c3 == null)
                    countsTime.SetBounds(Location.X + this.Width + c.Width, Location.Y,  this.Height, this.Height / 2);
                else if (c2 != null && c3 == null)
                    countsTime.SetBounds(Location.X + this.Width + c.Width + c2.Width, Location.Y,  this.Height, this.Height / 2);
                else
                    countsTime.SetBounds(Location.X + this.Width + c.Width + c2.Width + c3.Width, Location.Y,  this.Height, this.Height / 2);
            }
            
        }

        /// <summary>
        /// Keeps the children docked when the main form moves, but only while cbDocked is checked.
        /// The counter layout is chosen from which windows exist and whether c3 has been disposed.
        /// </summary>
        private void HermesView_Move(object sender, System.EventArgs e)
        {
            if (cbDocked.Checked == true)
            {
                if (c != null) { SetPos_1Win(); }
                if (c2 != null) { if (c2.IsDisposed == false && c3 == null) { SetPos_2Win(); } }
                if (c2 != null) { if (c3 != null) { if (c3.IsDisposed == true) { SetPos_2Win(); } else { SetPos_3Win(); } } }
                if (flim != null) { SetPos_FLIMWin(); }
                if (countsTime != null) SetPos_CountsTimeWin();
            }
        }

        /// <summary>
        /// Checking dock snaps every child into place once, choosing the layout by checkbox
        /// priority: counter 3, then counter 2, then FLIM, then counter 1 alone. Unchecking leaves
        /// the windows where they are.
        /// </summary>
        private void cbDocked_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbDocked.Checked == true)
            {
                if (cbCounter3.Checked == true) { SetPos_3Win(); }
                else if (cbCounter2.Checked == true) { SetPos_2Win(); }
                else if (cbFLIM.Checked == true) { SetPos_FLIMWin(); }
                else { SetPos_1Win(); }

                // The graph window is placed only when cbGraph is checked.
                if (cbGraph.Checked == true) { SetPos_CountsTimeWin(); }
            }
        }
    }
}
