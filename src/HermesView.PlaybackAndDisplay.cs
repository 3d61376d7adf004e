/*
 * Turns the form's control events into work for the acquisition and display pipeline. Most
 * handlers build a BufferSettings request that names a target GUIState, record with SetReturnState
 * which state to go back to, and pass it to bp.SetViewMode. Setting changes go out through
 * sendCommandsBPProcess and SendUpdateBitmapSettings instead. The replay handlers (play, reverse,
 * slider, single step, continuous) share SnapNFrames, the replay index held in bp.bufl.rep and the
 * slider hbImSlide. Gate handlers clamp shift, width and gap values in place before forwarding
 * them, and the flip and rotate handlers reorient up to three image processors and their windows,
 * sharing the rotation field and the disableEvents flag.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Globalization;

namespace HermesView
{
    public partial class HermesView : Form
    {
        /// <summary>
        /// Starts or stops forward replay of the acquired frames; with SnapNFrames at zero there is
        /// nothing to replay and the handler does nothing. Starting sends a Play request with
        /// PlayForwards from the current replay index bp.bufl.rep.curr_idx, keeping the continuous
        /// flag, and returns to the current State. Stopping sends Idle at the same index, so the
        /// displayed frame stays where replay halted.
        /// </summary>
        private void bPlay_CheckedChanged(object sender, EventArgs e)
        {        
            
            if(SnapNFrames > 0)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.Play);
                if (bPlay.Checked)
                {
                    // Forward and reverse play are exclusive. If reverse play was checked,
                    // clearing bPlayRev raises bPlayRev_CheckedChanged, which sends its own stop
                    // request before this Play request is sent.
                    bPlayRev.Checked = !bPlay.Checked;   
                    // The reverse button's icon and tooltip are reset even when it was already
                    // unchecked, so both buttons show their idle look.
                    bPlayRev.BackgroundImage = global::HermesView.Properties.Resources.play_rev;
                    toolTip1.SetToolTip(bPlayRev, "Play the sequence of images reverse");
                    myBufferSettings.SetReturnState(this.State);                    
                    toolTip1.SetToolTip(bPlay, "Stop the display");
                    bPlay.BackgroundImage = global::HermesView.Properties.Resources.arrow_pause;
                    myBufferSettings.rep.Set(SnapNFrames, ControlReplay.PlayForwards, bp.bufl.rep.curr_idx, bp.bufl.rep.ContReplay);
                }
                else
                {
                    // Stopping turns the request built for Play into a Display request that also
                    // returns to Display, so bp leaves replay instead of running it again.
                    myBufferSettings.SetReturnState(GUIState.Display);
                    myBufferSettings.State = GUIState.Display;
                    toolTip1.SetToolTip(bPlay, "Play the sequence of images"); 
                    bPlay.BackgroundImage = global::HermesView.Properties.Resources.play;
                    myBufferSettings.rep.Set(SnapNFrames, ControlReplay.Idle, bp.bufl.rep.curr_idx, bp.bufl.rep.ContReplay);
                }         
                // The slider is disabled while playing so manual scrolling cannot fight the replay
                // index; it is re-enabled when play stops. It is set after unchecking reverse play,
                // whose handler re-enables it.
                hbImSlide.Enabled = !bPlay.Checked;                  
                bp.SetViewMode(myBufferSettings); 
            }
        }

        /// <summary>
        /// Runs when the user moves the frame slider. It updates the frame label and sends an Idle
        /// ChangeReplayMode request that jumps the replay to the slider's index. The request
        /// returns to Display and takes the continuous flag from bContinuousPlay.
        /// </summary>
        private void hbImSlide_Scroll(object sender, EventArgs e)
        {
            if (!cbFLIM.Checked)
            {
                lActualFrame.Text = "Frame number:  " + (hbImSlide.Value + 1).ToString();
            }
            else
            {
                // Integer division splits the 0-based slider index into a FLIM frame and a step
                // within that frame, both shown 1-based. With 4 steps and index 9, the frame is
                // 9/4+1 = 3 and the step is 9+1-2*4 = 2.
                lActualFrame.Text = "FLIM Frame number:  " + ((hbImSlide.Value / (int)nFLIMsteps.Value) + 1).ToString() + "\nFLIM step: " + (hbImSlide.Value + 1 - ((hbImSlide.Value / (int)nFLIMsteps.Value)  + 1 - 1) * (int)nFLIMsteps.Value).ToString();            
            }
                   

            BufferSettings myBufferSettings = new BufferSettings(GUIState.ChangeReplayMode);
            myBufferSettings.SetReturnState(GUIState.Display);
            myBufferSettings.rep.Set(SnapNFrames, ControlReplay.Idle, (uint)hbImSlide.Value, bContinuousPlay.Checked);
            bp.SetViewMode(myBufferSettings);
        }

        /// <summary>
        /// Saves the acquired sequence as OME-TIFF through saveFD; only the default file name
        /// differs between FLIM and plain images. saveMode 0 marks this format, against 1 in
        /// bSaveHermes_Click, and the FLIM flag travels with the request. Cancelling the dialog
        /// sends nothing.
        /// </summary>
        private void bSave_Click(object sender, EventArgs e)
        {
            if (SnapNFrames >= 1)
            {
                if (cbFLIM.Checked)
                {
                    saveFD.FileName = "FLIMseq";
                    saveFD.Filter = "OME-TIFF file|*.ome.tiff";
                }
                else
                {
                    saveFD.FileName = "Images";
                    saveFD.Filter = "OME-TIFF file|*.ome.tiff";
                }
                if (saveFD.ShowDialog() != DialogResult.Cancel)
                {
                    BufferSettings myBufferSettings = new BufferSettings(GUIState.Save);
                    myBufferSettings.saveFileName = saveFD.FileName;
                    myBufferSettings.SetReturnState(this.State);
                    myBufferSettings.saveMode = 0;
                    myBufferSettings.FLIM = cbFLIM.Checked;
                    bp.SetViewMode(myBufferSettings);
                }
            }
            else
            {
               MessageBox.Show("Unable to save. No acquisition has been done. Press the Acquire button before trying to save.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }               

        /// <summary>
        /// Records a background frame. After confirmation it flags BgSubtLoad and ResetSnap, takes
        /// the frame count from the active mode's control, turns background subtraction off and
        /// pushes the settings with sendCommandsBPProcess. It then asks bp for a GetBgFrame
        /// acquisition that returns to Display.
        /// </summary>
        private void bLoadBG_Click(object sender, EventArgs e)
        {
            string msg = "Do you want to store a background frame with the current setting? Close the camera shutter and press ok.";
            
            if (SnapNFrames >= 1)
            {
                // The warning is added only when SnapNFrames shows an earlier acquisition.
                msg += "\n\n-- WARNING -- The previously acquired images will be deleted!" ;
            }
                         

            // Button2 makes Cancel the default, so pressing Enter does not start the capture.
            if (MessageBox.Show(msg, "HermesView", MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
            {                                                                    
                BgSubtLoad = true;
                ResetSnap = true;  
                SnapNFrames = (uint)(Advanced_mode == true ? nFramesAdv.Value : nFramesNorm.Value);                                              
                // If subtraction was on, unchecking it raises cbBGSubt_CheckedChanged, so the
                // commands sent next carry subtraction switched off.
                cbBGSubt.Checked = false;               
                sendCommandsBPProcess();
                BufferSettings myBufferSettings = new BufferSettings(GUIState.GetBgFrame);
                // NFrames is copied into the request before SnapNFrames is cleared below, so the
                // reset does not change the requested count.
                myBufferSettings.NFrames = (int)SnapNFrames;
                myBufferSettings.SetReturnState(GUIState.Display);           
                bp.SetViewMode(myBufferSettings);
                // With SnapNFrames cleared, the play, step and save handlers treat the buffer as
                // empty. cbBGSubt becomes usable only once a background has been requested.
                SnapNFrames = 0;
                cbBGSubt.Enabled = true;                
            }
        }

        /// <summary>
        /// Switching subtraction reconfigures processing and also refreshes the bitmap settings;
        /// bLoadBG_Click triggers this handler when it clears the box.
        /// </summary>
        private void cbBGSubt_CheckedChanged(object sender, EventArgs e)
        {                    
            sendCommandsBPProcess();                        
            SendUpdateBitmapSettings();            
        }

        /// <summary>
        /// Applies the first gate's shift and width from the spin boxes, with AlwaysEnable false.
        /// </summary>
        private void bShift_Click(object sender, EventArgs e)
        {
            UpdateGateSetting(false,(short)udShift1.Value, (ushort)udLen1.Value);
        }

        /// <summary>
        /// Sends a SetGate request with the shift and width that returns to the current State.
        /// While the form is already in SetGate the call is dropped, not queued, so a change made
        /// during that time is applied only by a later call.
        /// </summary>
        private void UpdateGateSetting(bool AlwaysEnable, Int16 Shift, UInt16 Len)
        {
            if (this.State != GUIState.SetGate)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.SetGate);
                myBufferSettings.SetReturnState(this.State);
                myBufferSettings.AlwaysGate = AlwaysEnable;
                myBufferSettings.GateLen = Len;
                myBufferSettings.GateShift = Shift;
                bp.SetViewMode(myBufferSettings);
            }
        }

        /// <summary>
        /// Coarse gate version of the same pattern: the enable flag, start, stop and counter number
        /// go out as one SetCoarseGate request, skipped while that state is already active.
        /// </summary>
        private void UpdateCoarseGateSetting(bool CoarseGate, ushort counter, ushort Start, ushort Stop)
        {
            if (this.State != GUIState.SetCoarseGate)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.SetCoarseGate);
                myBufferSettings.SetReturnState(this.State);
                myBufferSettings.CoarseGate = CoarseGate;
                myBufferSettings.CoarseGateStart = Start;
                myBufferSettings.CoarseGateStop = Stop;
                myBufferSettings.counter = counter;
                bp.SetViewMode(myBufferSettings);
            }
        }

        /// <summary>
        /// Dual gate version: the start, the two widths and the gap between them go out as one
        /// SetDualGate request, skipped while already in that state.
        /// </summary>
        private void UpdateDualGateSetting(bool Enable, int Start, int First, int Second, int Gap)
        {
            if (this.State != GUIState.SetDualGate)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.SetDualGate);
                myBufferSettings.SetReturnState(this.State);
                myBufferSettings.DualGate = Enable;
                myBufferSettings.DualGateStart = Start;
                myBufferSettings.DualGateFirst = First;
                myBufferSettings.DualGateSecond = Second;
                myBufferSettings.DualGateGap = Gap;
                bp.SetViewMode(myBufferSettings);
            }
        }
        /// <summary>
        /// Triple gate version with three widths and two gaps, skipped while already in
        /// SetTripleGate.
        /// </summary>
        private void UpdateTripleGateSetting(bool Enable, int Start, int First, int Second, int Third, int Gap1, int Gap2)
        {
            if (this.State != GUIState.SetTripleGate)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.SetTripleGate);
                myBufferSettings.SetReturnState(this.State);
                myBufferSettings.TripleGate = Enable;
                myBufferSettings.TripleGateStart = Start;
                myBufferSettings.TripleGateFirst = First;
                myBufferSettings.TripleGateSecond = Second;
                myBufferSettings.TripleGateThird = Third;
                myBufferSettings.TripleGateGap1 = Gap1;
                myBufferSettings.TripleGateGap2 = Gap2;
                bp.SetViewMode(myBufferSettings);
            }
        }

        /// <summary>
        /// Turns the sync output on or off. Checking it selects frame sync, which can also raise
        /// rbFrameSync_CheckedChanged and send the commands a second time. Both branches then push
        /// the new settings.
        /// </summary>
        private void cbSyncOut_CheckedChanged(object sender, EventArgs e)
        {
            if (cbSyncOut.Checked)
            {
                rbFrameSync.Enabled = true;
                rbGateClock.Enabled = true;
                gbSyncOut.Enabled = true;
                rbFrameSync.Checked = true;
                lSyncFreq.Visible = true;
                sendCommandsBPProcess();
            }
            else
            {
                rbFrameSync.Enabled = false;
                rbGateClock.Enabled = false;
                lSyncFreq.Visible = false;
                gbSyncOut.Enabled = true;         
                sendCommandsBPProcess();    
            }
        }

        /// <summary>
        /// Any change of the sync output source is pushed straight to processing.
        /// </summary>
        private void rbFrameSync_CheckedChanged(object sender, EventArgs e)
        {            
            sendCommandsBPProcess();            
        }

        /// <summary>
        /// Enables or disables the first gate. Gating and FLIM are kept exclusive, and the lower
        /// limit of the integration bar depends on whether gating is on. While gate 1 is on, the
        /// dual, triple and coarse gate 1 options are locked.
        /// </summary>
        private void cbGateEn_CheckedChanged(object sender, EventArgs e)
        {
            if (cbGate1En.Checked & cbFLIM.Checked)
            {
                cbFLIM.Checked = false;
            }

            // With gating on, the integration cannot go below MIN_FRAME times the counter count;
            // without it the advanced minimum applies. Commands are sent here only in the gated
            // case, while the gate request at the end runs in both cases.
            if (cbGate1En.Checked)
            {
                hbHwIntegAdv.Minimum = OKelly.MIN_FRAME * (int)udNcounters.Value;
                sendCommandsBPProcess();
            }
            else
            {
                hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
            }

            if (cbGate1En.Checked)
            {
                cbGate2En.Enabled = false;
                cbGate3En.Enabled = false;
                // Coarse gate 1 is unchecked before it is disabled, so it does not stay checked
                // while locked.
                cbCoarseGate1.Checked = false;
                cbCoarseGate1.Enabled = false;
            }
            else
            {
                cbGate2En.Enabled = true;
                cbGate3En.Enabled = true;
                cbCoarseGate1.Enabled = true;
            }

            // The label shows the integration as bar ticks times OKelly.CLK_PER.
            lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
            // AlwaysGate is set when gate 1 is off and cleared when it is on.
            UpdateGateSetting(!cbGate1En.Checked, (Int16)udShift1.Value, (UInt16)udLen1.Value);
        }

        /// <summary>
        /// Toggles continuous replay only; the replay mode and index are copied from bp.bufl.rep,
        /// so an ongoing play or stop is kept. It is skipped while the form is in ChangeReplayMode.
        /// </summary>
        private void bContinuousPlay_CheckedChanged(object sender, EventArgs e)
        { 
            if (this.State != GUIState.ChangeReplayMode)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.ChangeReplayMode);
                myBufferSettings.SetReturnState(this.State);
                myBufferSettings.rep.Set(SnapNFrames, bp.bufl.rep.ReplaySetting, bp.bufl.rep.curr_idx, bContinuousPlay.Checked);            
                bp.SetViewMode(myBufferSettings); 
            }
        }

        /// <summary>
        /// Tab 0 selects normal mode and any other tab advanced mode. Advanced_mode decides, for
        /// example in bLoadBG_Click, whether the normal or advanced frame count is used.
        /// </summary>
        private void tabAdv_SelectedIndexChanged(object sender, EventArgs e)
        {           
            if (tabAdv.SelectedIndex == 0)
            {
                Console.WriteLine("Normal_Mode");
                Advanced_mode = false;
            }
            else
            {
                Console.WriteLine("Advanced_Mode");
                Advanced_mode = true;
            }

            if (Advanced_mode)
            {
                // In advanced mode the coarse gate bounds follow the longer of the minimum frame
                // and the chosen integration. With MIN_FRAME times the counter count at 100 and
                // hbHwIntegAdv at 250, starts go up to 244 and stops to 245. Each stop bound is
                // one above the start bound.
                udCoarseGateStart1.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);  
                udCoarseGateStart2.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);   
                udCoarseGateStart3.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);   
                udCoarseGateStop1.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 
                udCoarseGateStop2.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 
                udCoarseGateStop3.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 
            }
            else
            {
                // Normal mode uses only the minimum frame, so with the same 100, starts go up to
                // 94 and stops to 95.
                udCoarseGateStart1.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 6;  
                udCoarseGateStart2.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 6;   
                udCoarseGateStart3.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 6;   
                udCoarseGateStop1.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 5; 
                udCoarseGateStop2.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 5; 
                udCoarseGateStop3.Maximum = OKelly.MIN_FRAME * udNcounters.Value - 5; 
            }
                      
            // A mode change affects both acquisition and display, so both are resent.
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();                  
        }

        /// <summary>
        /// Ignores ThumbTrack events, so nothing is sent while the thumb is dragged. On every other
        /// scroll event it rounds the value to the nearest multiple of MIN_FRAME times the counter
        /// count, never below Minimum, and pushes the settings.
        /// </summary>
        private void hbExpTimeNorm_Scroll(object sender, ScrollEventArgs e)
        { 
            if (e.Type != ScrollEventType.ThumbTrack)
            {   
                // The division is done in decimal and Math.Round rounds halves to even. With a
                // step of 40, 130 gives 3.25 and so 120, while 100 gives 2.5 and so 80.
                hbExpTimeNorm.Value = Math.Max((int)Math.Round(e.NewValue / (OKelly.MIN_FRAME * udNcounters.Value)) * (int)(OKelly.MIN_FRAME * udNcounters.Value), hbExpTimeNorm.Minimum);          
                sendCommandsBPProcess();
                SendUpdateBitmapSettings();
            }
        }

        private void nFramesNorm_ValueChanged(object sender, EventArgs e)
        {
            // With sync input index 2, the frame count must be a multiple of udMultiSyncFrames.
            if (comboSyncIn.SelectedIndex == 2)
            {
                if ((int)nFramesNorm.Value % (int)udMultiSyncFrames.Value != 0)
                {
                    // Integer division rounds down to a multiple, and the result is clamped into
                    // the control's range; for example, 10 frames with a multiple of 4 become 8.
                    // The assignment raises this handler again with the new value.
                    nFramesNorm.Value = (int)Math.Min(nFramesNorm.Maximum, Math.Max(nFramesNorm.Minimum, (int)nFramesNorm.Value / (int)udMultiSyncFrames.Value * (int)udMultiSyncFrames.Value));
                }          
            }            
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// A binning change goes to processing and to the display settings.
        /// </summary>
        private void nBinnAdv_ValueChanged(object sender, EventArgs e)
        {
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Advanced-mode twin of nFramesNorm_ValueChanged, with the same rounding to a multiple of
        /// udMultiSyncFrames.
        /// </summary>
        private void nFramesAdv_ValueChanged(object sender, EventArgs e)
        {
            if (comboSyncIn.SelectedIndex == 2)
            {
                if ((int)nFramesAdv.Value % (int)udMultiSyncFrames.Value != 0)
                {
                    nFramesAdv.Value = (int)Math.Min(nFramesAdv.Maximum, Math.Max(nFramesAdv.Minimum, (int)nFramesAdv.Value / (int)udMultiSyncFrames.Value * (int)udMultiSyncFrames.Value));
                }
            }
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Steps one frame back, wrapping from frame 0 to the slider's Maximum, and keeps the
        /// replay mode and continuous flag. Nothing happens without frames or while the form is in
        /// ChangeReplayMode.
        /// </summary>
        private void bMinusOne_Click(object sender, EventArgs e)
        {
            if (SnapNFrames > 0 && this.State != GUIState.ChangeReplayMode)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.ChangeReplayMode);
                myBufferSettings.SetReturnState(this.State);
                int NewImSlidePos = hbImSlide.Value > 0 ? hbImSlide.Value - 1 : hbImSlide.Maximum;
                // The slider is moved in code, and the request carries the new index itself, so bp
                // shows the same frame.
                hbImSlide.Value = NewImSlidePos;               
                myBufferSettings.rep.Set(SnapNFrames, bp.bufl.rep.ReplaySetting, (uint)NewImSlidePos, bp.bufl.rep.ContReplay);
                bp.SetViewMode(myBufferSettings);
            }
        }

        /// <summary>
        /// Steps one frame forward, wrapping from Maximum back to Minimum, under the same
        /// conditions as bMinusOne_Click.
        /// </summary>
        private void bPlusOne_Click(object sender, EventArgs e)
        {
            if (SnapNFrames > 0 && this.State != GUIState.ChangeReplayMode)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.ChangeReplayMode);
                myBufferSettings.SetReturnState(this.State);
                int NewImSlidePos = hbImSlide.Value < hbImSlide.Maximum ? hbImSlide.Value + 1 : hbImSlide.Minimum;
                hbImSlide.Value = NewImSlidePos;
                myBufferSettings.rep.Set(SnapNFrames, bp.bufl.rep.ReplaySetting, (uint)NewImSlidePos, bp.bufl.rep.ContReplay);
                bp.SetViewMode(myBufferSettings);
            }
        }

        /// <summary>
        /// Mirror of bPlay_CheckedChanged for backward replay, using PlayBackwards.
        /// </summary>
        private void bPlayRev_CheckedChanged(object sender, EventArgs e)
         {
            if (SnapNFrames > 0)
            {
                BufferSettings myBufferSettings = new BufferSettings(GUIState.Play);
                if (bPlayRev.Checked)
                {
                    // If forward play was checked, clearing bPlay raises its handler, which sends
                    // a stop and re-enables the slider; the slider is disabled again further down.
                    bPlay.Checked = !bPlayRev.Checked;
                    bPlay.BackgroundImage = global::HermesView.Properties.Resources.play;
                    toolTip1.SetToolTip(bPlay, "Play the sequence of images");
                    myBufferSettings.SetReturnState(this.State);                    
                    toolTip1.SetToolTip(bPlayRev, "Stop the display");
                    bPlayRev.BackgroundImage = global::HermesView.Properties.Resources.arrow_pause;
                    myBufferSettings.rep.Set(SnapNFrames, ControlReplay.PlayBackwards, bp.bufl.rep.curr_idx, bp.bufl.rep.ContReplay);
                }
                else
                {
                    myBufferSettings.SetReturnState(GUIState.Display);
                    myBufferSettings.State = GUIState.Display;
                    toolTip1.SetToolTip(bPlayRev, "Play the sequence of images"); 
                    bPlayRev.BackgroundImage = global::HermesView.Properties.Resources.play_rev;
                    myBufferSettings.rep.Set(SnapNFrames, ControlReplay.Idle, bp.bufl.rep.curr_idx, bp.bufl.rep.ContReplay);
                }
                
                hbImSlide.Enabled = !bPlayRev.Checked;
                bp.SetViewMode(myBufferSettings); 
            }
        }        

        /// <summary>
        /// Handles the advanced integration bar. While scrolling it adjusts the value and its
        /// label; only at EndScroll does it recompute the coarse gate limits and send the settings,
        /// so a drag reaches processing once.
        /// </summary>
        private void hbHwIntegAdv_Scroll(object sender, ScrollEventArgs e)
        {               
            if (e.Type != ScrollEventType.EndScroll)
            {
                // Keeps the value out of the band just below N*MIN_FRAME, where N is the counter
                // count. A value strictly inside the band jumps to N*MIN_FRAME when moving up and
                // to N*MIN_FRAME-5 when moving down. With N*MIN_FRAME = 100, going from 95 to 97
                // gives 100 and going from 100 to 98 gives 95. If old and new are equal, the value
                // is left as is.
                if (e.NewValue > (int)udNcounters.Value * OKelly.MIN_FRAME - 5 && e.NewValue < (int)udNcounters.Value * OKelly.MIN_FRAME)
                {
                    if (e.NewValue > e.OldValue)
                    {
                        e.NewValue = (int)udNcounters.Value * OKelly.MIN_FRAME;
                    }
                    else if (e.NewValue < e.OldValue)
                    {
                        e.NewValue = (int)udNcounters.Value * OKelly.MIN_FRAME - 5;
                    }
                }

                hbHwIntegAdv.Value = e.NewValue;
                lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
            }
            
            if (e.Type == ScrollEventType.EndScroll)
            {
                // Same bounds as the advanced branch of tabAdv_SelectedIndexChanged, recomputed
                // from the final integration value.
                udCoarseGateStart1.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);  
                udCoarseGateStart2.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);   
                udCoarseGateStart3.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 6, hbHwIntegAdv.Value - 6);   
                udCoarseGateStop1.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 
                udCoarseGateStop2.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 
                udCoarseGateStop3.Maximum = Math.Max(OKelly.MIN_FRAME * udNcounters.Value - 5, hbHwIntegAdv.Value - 5); 

                sendCommandsBPProcess();
                SendUpdateBitmapSettings();
            }
        }

        /// <summary>
        /// Applies a new gate delay to each gate mode that is checked; the branches are
        /// independent, so every checked one runs. For dual and triple gates the shift is first
        /// pulled back so the whole gate sequence fits within 400 units, but never below -400.
        /// </summary>
        private void udShift_ValueChanged(object sender, EventArgs e)
        {


            if (cbGate1En.Checked)
            {
                UpdateGateSetting(!cbGate1En.Checked, (Int16)udShift1.Value, (UInt16)udLen1.Value);
                // The single gate delay shows as 20.0 times the shift per mille, in ns with one
                // decimal; a shift of 150 gives 3.0 ns.
                lDelay1.Text = "Delay ‰ = " + (20.0 * (double)udShift1.Value / 1000.0).ToString("N1",CultureInfo.CurrentUICulture) + " ns";
            }

            if (cbGate2En.Checked)
            {
                // Each width unit counts as ten. With width 20, gap 50 and shift 300, the total
                // 300+200+50 = 550 exceeds 400, so the shift becomes 400-50-200 = 150. Setting
                // udShift1.Value raises this handler again with the corrected value.
                if ((udShift1.Value + udLen1.Value * 10.0m + udGap1.Value) > 400.0m)
                { 
                    if ((400.0m - udGap1.Value - udLen1.Value * 10.0m) > -400.0m)
                    {
                        udShift1.Value = 400.0m - udGap1.Value - udLen1.Value * 10.0m;
                    }
                    else
                    {
                        udShift1.Value = -400.0m;
                    }
                }

                UpdateDualGateSetting(cbGate2En.Checked, (Int32)udShift1.Value, (Int32)udLen1.Value, (Int32)udLen2.Value, (Int32)udGap1.Value);
                // Dual and triple delays use bp.ok.GateBinWidth where the single gate uses the
                // fixed 20.0.
                lDelay1.Text = "Delay ‰ = " + (bp.ok.GateBinWidth * (double)udShift1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
            }

            if (cbGate3En.Checked)
            {
                // The triple gate adds the second width and second gap to the same 400 limit; the
                // third width is not part of this sum.
                if ((udShift1.Value + udLen1.Value * 10.0m + udGap1.Value + udLen2.Value * 10.0m + udGap2.Value) > 400.0m)
                { 
                    if ((400.0m - udGap1.Value - udLen1.Value * 10.0m - udGap2.Value - udLen2.Value * 10.0m) > -400.0m)
                    {
                        udShift1.Value = 400.0m - udGap1.Value - udLen1.Value * 10.0m - udGap2.Value - udLen2.Value * 10.0m;
                    }
                    else
                    {
                        udShift1.Value = -400.0m;
                    }
                }

                UpdateTripleGateSetting(cbGate3En.Checked, (Int32)udShift1.Value, (Int32)udLen1.Value, (Int32)udLen2.Value, (Int32)udLen3.Value, (Int32)udGap1.Value,(Int32)udGap2.Value);
                lDelay1.Text = "Delay ‰ = " + (bp.ok.GateBinWidth * (double)udShift1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
                
            }
           
           
        }

        /// <summary>
        /// Applies a new first gate width. For dual and triple gates the width is first shrunk so
        /// the sequence fits in 400 units, keeping at least 10. It is then shrunk further if needed
        /// so that the widths plus the gaps in tenths stay within 90.
        /// </summary>
        private void udLen_ValueChanged(object sender, EventArgs e)
        {

            if (cbGate1En.Checked)
            {
                UpdateGateSetting(!cbGate1En.Checked, (Int16)udShift1.Value, (UInt16)udLen1.Value);
                if (!demo_mode)
                {
                    // The label shows 20.0 times bp.ok.GetGate(1, width) divided by 100, with two
                    // decimals; it is skipped in demo mode.
                    lLength1.Text = "Width % = " + (20.0 * (bp.ok.GetGate(1, (short)udLen1.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns"; 
                }
            }
            if (cbGate2En.Checked)
            {
                // Example: shift 100, gap 50 and width 30 give 100+300+50 = 450, which exceeds
                // 400, so the width becomes (400-100-50)/10 = 25.
                if ((udShift1.Value + udLen1.Value * 10.0m + udGap1.Value) > 400.0m)
                {
                    if (((400.0m - udShift1.Value - udGap1.Value) / 10.0m) > 10.0m)
                    {
                        udLen1.Value = (400.0m - udShift1.Value - udGap1.Value) / 10.0m;
                    }
                    else
                    {
                        udLen1.Value = 10.0m;
                    }
                }

                // Second limit: width1 25, width2 70 and gap 50 give 25+70+5 = 100, which exceeds
                // 90, so width1 becomes 90-5-70 = 15. Each assignment raises this handler again.
                if (udLen1.Value + udLen2.Value + udGap1.Value / 10.0m > 90.0m)
                {
                    udLen1.Value = 90.0m - udGap1.Value / 10.0m - udLen2.Value;
                }

                UpdateDualGateSetting(cbGate2En.Checked, (Int32)udShift1.Value, (Int32)udLen1.Value, (Int32)udLen2.Value, (Int32)udGap1.Value);
                if (!demo_mode)
                {
                    lLength1.Text = "Width1 % = " + (20.0 * (bp.ok.GetGate(1, (short)udLen1.Value) / 100.0)).ToString("F2",CultureInfo.CurrentUICulture) + " ns"; 
                }
            }
            if (cbGate3En.Checked)
            {
                if ((udShift1.Value + udLen1.Value * 10.0m + udGap1.Value + udLen2.Value * 10.0m + udGap2.Value) > 400.0m)
                { 
                    if ((400.0m - udShift1.Value - udGap1.Value - udGap2.Value - udLen2.Value * 10.0m) / 10.0m > 10.0m)
                    {
                        udLen1.Value = (400.0m - udShift1.Value - udGap1.Value - udGap2.Value - udLen2.Value * 10.0m) / 10.0m;
                    }
                    else
                    {
                        udLen1.Value = 10.0m;
                    }

                }
                // The triple gate applies the same 90 limit, with the third width and the second
                // gap added.
                if (udLen1.Value + udLen2.Value + udGap1.Value / 10.0m + udLen3.Value + udGap2.Value / 10.0m > 90.0m)
                {
                    udLen1.Value = 90.0m - udGap1.Value / 10.0m - udLen2.Value - udLen3.Value - udGap2.Value / 10.0m;
                }

                UpdateTripleGateSetting(cbGate3En.Checked, (Int32)udShift1.Value, (Int32)udLen1.Value, (Int32)udLen2.Value, (Int32)udLen3.Value, (Int32)udGap1.Value, (Int32)udGap2.Value);
                if (!demo_mode)
                {
                    lLength1.Text = "Width1 % = " + (20.0 * (bp.ok.GetGate(1, (short)udLen1.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns"; 
                }
            }
        }

        private void cbEnDTC_CheckedChanged(object sender, EventArgs e)
        {
            sendCommandsBPProcess();
            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Handlers that set disableEvents can change levels without a refresh for each control,
        /// then send one refresh themselves.
        /// </summary>
        private void udMinValue_ValueChanged(object sender, EventArgs e)
        {            
            if (!disableEvents)
            {
                SendUpdateBitmapSettings();
            }
        }

        private void udMaxValue_ValueChanged(object sender, EventArgs e)
        {            
            if (!disableEvents)
            {
                SendUpdateBitmapSettings();
            }
        }

        /// <summary>
        /// Sets trackBar1 of each open image window to 150 and sends one bitmap update. The
        /// checkbox acts as a push button and is unchecked at the end.
        /// </summary>
        private void cbEqualizer_Click(object sender, EventArgs e)
        {
            // Handlers that check disableEvents skip their own updates while the trackbars change.
            // The flag is cleared at the end; if it stayed set, later level edits would no longer
            // refresh.
            disableEvents = true;
            c.trackBar1.Value = 150;
            if (c2 != null)
            {
                c2.trackBar1.Value = 150;
            }
            if (c3 != null)
            {
                c3.trackBar1.Value = 150;
            }
            SendUpdateBitmapSettings();
            cbEqualizer.Checked = false;
            disableEvents = false;
        }

        /// <summary>
        /// Resets the display range of each open window. c runs from 0 to MAX_IM8BIT for 16-bit
        /// images, or to 255 otherwise. c2 and c3 do the same unless cbSignedData is checked; then
        /// they run from -32768 to MAX_IM16BIT for 16-bit images, or to 255 otherwise.
        /// </summary>
        private void cbResetLevel_Click(object sender, EventArgs e)
        {
            cbResetLevel.Checked = false;
            disableEvents = true;
            c.SetMinLabel(0);
            c.SetMaxLabel(imp.Im16Bit ? MAX_IM8BIT : 255);
            c.trackBar1.Value = 150;
            if (c2 != null)
            {
                if (!cbSignedData.Checked)
                {
                    c2.SetMinLabel(0);
                    c2.SetMaxLabel(imp2.Im16Bit ? MAX_IM8BIT : 255);
                }
                else
                {
                    c2.SetMinLabel(-32768);
                    c2.SetMaxLabel(imp2.Im16Bit ? MAX_IM16BIT : 255);
                }
                c2.trackBar1.Value = 150;
            }
            if (c3 != null)
            {
                if (!cbSignedData.Checked)
                {
                    c3.SetMinLabel(0);
                    c3.SetMaxLabel(imp3.Im16Bit ? MAX_IM8BIT : 255);
                }
                else
                {
                    c3.SetMinLabel(-32768);
                    c3.SetMaxLabel(imp3.Im16Bit ? MAX_IM16BIT : 255);
                }
                c3.trackBar1.Value = 150;
            }
            SendUpdateBitmapSettings();
            disableEvents = false;
        }

        /// <summary>
        /// Reapplies the flips to each open image processor and mirrors the six graph markers
        /// vertically. Only imp also receives the subarray setting and row count.
        /// </summary>
        private void cbFlipVertical_CheckedChanged(object sender, EventArgs e)
        {
            // rotation holds the inverse of cbRotate.Checked, as set in cbRotate_CheckedChanged.
            // Without it, the inverted horizontal box is passed as the first flip argument.
            if (!rotation)
            {
                imp.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }

            }
            else //with rotation the flip axes are swapped
            {
                imp.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
            }

            // The markers are updated only when a FLIM or counts-over-time window exists.
            if (flim != null || countsTime != null)
            {
                for (int k = 0; k < 6; k++)
                {
                    if (rotation)
                    {
                        // With rotation, marker y is mirrored across 31 for a half array and 63
                        // otherwise, so y 10 becomes 21 or 53. Without rotation it is mirrored
                        // across 31.
                        c.markyGraph[k] = (cbHalfArray.Checked ? 31 : 63) - c.markyGraph[k];
                    }
                    else
                    {
                        c.markyGraph[k] = (31 - c.markyGraph[k]);
                    }
                }

                c.PictureRefresh();
            }

            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Same reorientation as cbFlipVertical_CheckedChanged, but it mirrors the markers' x
        /// coordinates.
        /// </summary>
        private void cbFlipHoriz_CheckedChanged(object sender, EventArgs e)
        {
            if (!rotation)
            {
                imp.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }
            }
            else
            {
                imp.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
            }
            if (flim != null || countsTime != null)
            {
                for (int k = 0; k < 6; k++)
                {
                    if (!rotation)
                    {
                        // Here the 31 or 63 choice applies when rotation is false and the fixed 31
                        // when it is true, the reverse of the vertical handler.
                        c.markxGraph[k] = (cbHalfArray.Checked ? 31 : 63) - c.markxGraph[k];
                    }
                    else
                    {
                        c.markxGraph[k] = (31 - c.markxGraph[k]);
                    }
                }
                c.PictureRefresh();
            }

            SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Saves in the Hermes format through saveHermesD, as .hrmf for FLIM sequences and .hrm for
        /// plain images, with saveMode 1.
        /// </summary>
        private void bSaveHermes_Click(object sender, EventArgs e)
        {
            if (SnapNFrames >= 1)
            {
                if (cbFLIM.Checked)
                {
                    saveHermesD.FileName = "FLIMseq";
                    saveHermesD.Filter = "hrmf file|*.hrmf";
                }
                else
                {
                    saveHermesD.FileName = "Images";
                    saveHermesD.Filter = "hermes file|*.hrm";
                }
                if (saveHermesD.ShowDialog() != DialogResult.Cancel)
                {
                    BufferSettings myBufferSettings = new BufferSettings(GUIState.Save);
                    myBufferSettings.saveFileName = saveHermesD.FileName;
                    myBufferSettings.saveMode = 1;
                    myBufferSettings.FLIM = cbFLIM.Checked;
                    myBufferSettings.SetReturnState(this.State);
                    bp.SetViewMode(myBufferSettings);
                }
            }
            else
            {
                MessageBox.Show("Unable to save. No acquisition has been done. Press the Acquire button before trying to save.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }

        private void cbRotate_CheckedChanged(object sender, EventArgs e) //Rotate is in fact a flip diagonally. We need to place the other windows to the supposed new rotation.
        {
            int tmp;
            // Switches the diagonal flip. It sends the commands, stores the inverse of the
            // checkbox in rotation and repositions the open windows. It then reapplies the flips
            // with the new rotation, re-zooms, transposes the markers and finally refreshes the
            // bitmap settings.
            sendCommandsBPProcess();

            rotation = !cbRotate.Checked;

            if (c != null)
            {
                SetPos_1Win();
            }
            // The layout follows which windows exist: two windows when c2 is open and c3 is absent
            // or disposed, three when c3 is live.
            if (c2 != null && c3 == null && !c2.IsDisposed)
            {
                SetPos_2Win();
            }
            if (c2 != null && c3 != null)
            {
                if (c3.IsDisposed)
                {
                    SetPos_2Win();
                }
                else
                {
                    SetPos_3Win();
                }
            }
            if (flim != null)
            {
                SetPos_FLIMWin();
            }
       
            // Same flip arguments as the flip handlers, now using the updated rotation.
            if (!rotation)
            {
                imp.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(!cbFlipHoriz.Checked, cbFlipVertical.Checked, rotation, cbHalfArray.Checked);
                }
            }
            else
            {
                imp.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                if (c2 != null)
                {
                    imp2.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
                if (c3 != null)
                {
                    imp3.RotateImage(cbFlipVertical.Checked, !cbFlipHoriz.Checked, rotation, cbHalfArray.Checked);
                }
            }


            // Each open image window recomputes its zoom for the new orientation.
            c.Set_Autozoom();
            if (c2 != null)
            {
                c2.Set_Autozoom();
            }
            if (c3 != null)
            {
                c3.Set_Autozoom();
            }

            
            if (flim != null || countsTime != null)
            {
                for (int k = 0; k < 6; k++)
                {
                    // The markers are transposed. With rotation, (x, y) becomes (31-y, x); without
                    // it, (x, y) becomes (y, 31-x). The two undo each other: (5, 10) becomes (21,
                    // 5) and then (5, 10) again.
                    if (rotation)
                    {
                        tmp = c.markyGraph[k];
                        c.markyGraph[k] = c.markxGraph[k];
                        c.markxGraph[k] = 31 - tmp;
                    }
                    else
                    {
                        tmp = c.markyGraph[k];
                        c.markyGraph[k] = (31 - c.markxGraph[k]);
                        c.markxGraph[k] = tmp;
                    }
                }

                c.PictureRefresh();
            }
            
            // The counts-over-time window is repositioned after the markers are updated.
            if (countsTime != null)
            {
                SetPos_CountsTimeWin();
            }

            SendUpdateBitmapSettings();

        }
    
    }

    
}
