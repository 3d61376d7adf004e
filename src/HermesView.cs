/*
 * Handles events from the background acquisition process and turns them, on the UI thread, into
 * error dialogs, a running saved-data total, refreshed image windows, count-versus-time and FLIM
 * plots, and progress-bar and replay-slider resets. Each handler does its UI work through Invoke,
 * so the thread that raised the event waits until the form has finished. Image handling reads the
 * shared frame buffers while holding bp.LockBuffer, and chooses the live, replay or FLIM-live
 * source from flags in UpdateBitmapArgs. State and force_redraw decide when graphs are redrawn in
 * full, and updateBitmap clears force_redraw after each graph update. Outside demo mode, riseError
 * ends by sending a new state through bp.SetViewMode, even on the paths that also call
 * Application.Exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Label = System.Windows.Forms.Label;

namespace HermesView
{
    /// <summary>
    /// Summary description for HermesView.
    /// </summary>
    public partial class HermesView : System.Windows.Forms.Form
    {

        #region -- Public variables --

        /// <summary>
        /// Background thread.
        /// </summary>
        public BackgroundProcess bp = null;

        /// <summary>
        /// Display All (or image 1) counter.
        /// </summary>
        public Counter_Window c = null;
        /// <summary>
        /// Display image 2 (only PIE).
        /// </summary>
        public Counter_Window c2 = null;
        /// <summary>
        /// Display image 3 (only PIE).
        /// </summary>
        public Counter_Window c3 = null;
        /// <summary>
        /// FLIM window.
        /// </summary>
        public FLIM_window flim = null;
        /// <summary>
        /// Setting of CountsTime window.
        /// </summary>
        public CountsTime_window countsTime = null;
        /// <summary>
        /// Force to redraw the CountTime window
        /// </summary>
        public bool force_redraw = true;
        /// <summary>
        /// Update FLIM window, even if the rest is idle.
        /// </summary>
        public bool update_FLIM = false;

        /// <summary>
        /// Actual state of the GUI.
        /// </summary>
        public GUIState State;

        /// <summary>
        /// Disables the handling of control events.
        /// </summary>
        public bool disableEvents;

        /// <summary>
        /// Demo mode: hardware errors are not shown.
        /// </summary>
        public bool demo_mode;
        #endregion

        #region -- Private variables --
 
        private uint SnapNFrames;
        private bool Advanced_mode;
        private bool BgSubtLoad;
        private bool ResetSnap;
        
        const int MAX_IM16BIT = 32768;
        const int MAX_IM8BIT = 65535;
        /// <summary>
        /// riseError declares a local with the same name, so that handler leaves this field
        /// unchanged.
        /// </summary>
        private BufferSettings cfg_cmd;
        private GUIState StateDuringWaitForTrigger;
        /// <summary>
        /// Running byte total; updateBytes adds to it, and in this file it is only ever added to.
        /// </summary>
        private double total_read_bytes;
        private double totacq;
        #endregion

        #region -- Controls from designer --
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button bSave;
        private System.Windows.Forms.Button bClose;
        private System.Windows.Forms.Button bLive;
        private System.Windows.Forms.Button bSnap;
        private System.Windows.Forms.Label lDevice;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.GroupBox gbDisplay;
        private System.Windows.Forms.PictureBox pictureBox1;
        private SaveFileDialog saveFD;
        private Button bLoadBG;
        private CheckBox cbEqualizer;
        private Panel pCButtons;
        private Label lTotFrame;
        private Label lInterFrame;
        private Label lFrameRate;
        private Label lTotAcq;
        private GroupBox groupBox2;
        private Label lBitPixel;
        private Label label2;
        private CheckBox cbResetLevel;
        private Label label1;
        private Button bSaveHermes;
        private PictureBox pictureBox2;
        private SaveFileDialog saveHermesD;
        private Panel pCSettings;
        private GroupBox gbGating;
        private Label lLength1;
        private Label lDelay1;
        private CheckBox cbGate1En;
        private NumericUpDown udLen1;
        private NumericUpDown udShift1;
        private CheckBox cbEnDTC;
        private Panel pSyncOut;
        private CheckBox cbSyncOut;
        private GroupBox gbSyncOut;
        private RadioButton rbGateClock;
        private RadioButton rbFrameSync;
        private HScrollBar hbHoldoff;
        private TabControl tabAdv;
        private TabPage tabSettings;
        private Label lHwIntegNorm;
        private HScrollBar hbHwIntegNorm;
        private Label label17;
        private Label label16;
        private NumericUpDown nFramesNorm;
        private Label label15;
        private HScrollBar hbExpTimeNorm;
        private NumericUpDown nBinnNorm;
        private Label label13;
        private Label lExpTimeNorm;
        private TabPage tabPage2;
        private HScrollBar hbHwIntegAdv;
        private Label label18;
        private Label lHwIntegAdv;
        private Label label9;
        private NumericUpDown nFramesAdv;
        private Label label11;
        private HScrollBar hbExpTimeAdv;
        private NumericUpDown nBinnAdv;
        private Label label14;
        private Label lExpTimeAdv;
        private Label label21;
        private Label lHoldoff;
        private CheckBox cbBGSubt;
        private Button bContAcq;
        private GroupBox groupBox4;
        private GroupBox groupBox5;
        private SaveFileDialog saveContAcq;
        private Label lReadBytes;
        private Label lFileSize;
        private CheckBox cbForce8bit;
        /// <summary>
        /// Multiplied by the step index and bp.ok.GateBinWidth to give the x position of each FLIM
        /// plot point.
        /// </summary>
        private NumericUpDown nFLIMshift;
        private NumericUpDown nFLIMstart;
        /// <summary>
        /// Frames per FLIM sequence; updateBitmap divides by its integer value for the frame label
        /// and for picking plot frames, so it must stay at least 1 while FLIM is on.
        /// </summary>
        private NumericUpDown nFLIMsteps;
        /// <summary>
        /// When checked, updateBitmap labels frames as FLIM frame and step and may build the FLIM
        /// plot.
        /// </summary>
        private CheckBox cbFLIM;
        private Label label8;
        private Label label6;
        private Label label5;
        private TabControl tabpGate;
        private TabPage tabPage1;
        private TabPage tabPage3;
        private NumericUpDown udNcounters;
        private CheckBox cbCounter3;
        private CheckBox cbCounter2;
        /// <summary>
        /// Passed to every MakeBitmap call in updateBitmap.
        /// </summary>
        public CheckBox cbHalfArray;
        public CheckBox cbFlipVertical;
        public CheckBox cbFlipHoriz;
        public CheckBox cbRotate;
        private GroupBox groupBox3;
        private Panel pDisplay;
        private CheckBox bPlay;
        private CheckBox bPlayRev;
        private Button bMinusOne;
        private Button bPlusOne;
        private Button bLast;
        private Button bFirst;
        /// <summary>
        /// Written by updateBitmap during replay and reset to frame 1 by ClearBuffers.
        /// </summary>
        private Label lActualFrame;
        private CheckBox bContinuousPlay;
        /// <summary>
        /// Follows rep.curr_idx during forward or backward playback and is reset to 0 by
        /// ClearBuffers.
        /// </summary>
        private TrackBar hbImSlide;
        public CheckBox cbDocked;
        private CheckBox cbSignedData;
        private NumericUpDown nFLIMLength;
        private Label lFLIMLength;
        /// <summary>
        /// Reset to 0 by updateStatusBar just before Timer_pb is restarted.
        /// </summary>
        private ProgressBar pbSnap;
        private Label lFLIMbin;
        private Label lSyncFreq;
        private CheckBox cbGate2En;
        private CheckBox cbGate3En;
        private Label lLength3;
        private NumericUpDown udLen3;
        private Label lGap2;
        private NumericUpDown udGap2;
        private Label lLength2;
        private NumericUpDown udLen2;
        private Label lGap1;
        private NumericUpDown udGap1;
        private NumericUpDown udMultiSyncFrames;
        private ComboBox comboSyncIn;
        private Label lMultisyncin;
        private TabPage tabPage4;
        private Label lCoarseStop3;
        private Label lCoarseStart3;
        private Label lCoarseStop2;
        private Label lCoarseStart2;
        private Label lCoarseStop1;
        private Label lCoarseStart1;
        private NumericUpDown udCoarseGateStop3;
        private NumericUpDown udCoarseGateStart3;
        private NumericUpDown udCoarseGateStop2;
        private NumericUpDown udCoarseGateStart2;
        private CheckBox cbCoarseGate3;
        private CheckBox cbCoarseGate2;
        private NumericUpDown udCoarseGateStop1;
        private NumericUpDown udCoarseGateStart1;
        private CheckBox cbCoarseGate1;
        private Label lRows;
        /// <summary>
        /// Passed, together with udRows, only to the first image's MakeBitmap; the second and third
        /// images get no subarray arguments.
        /// </summary>
        public CheckBox cbSubarray;
        public NumericUpDown udRows;
        private Button bRecallSettings;
        private Button bSaveSettings;
        private CheckBox cbGraph;
        #endregion

        #region -- State handling --
        /// <summary>
        /// Receive an error event from background process and display an error window.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void riseError(object sender, EventArgs e)
        {
            // The cast expects every raiser to pass ErrorArgs; any other EventArgs throws
            // InvalidCastException here, before anything is shown.
            ErrorArgs era = (ErrorArgs)e;
            // Stays No unless one of the two light-warning dialogs assigns it; the lambda captures
            // it and it is read after Invoke returns, which works because Invoke runs the delegate
            // to completion first.
            var result = DialogResult.No;

            // In demo mode nothing below runs: no dialog, no shutdown and no SetViewMode call.
            if (!this.demo_mode)
            {
                // Dialogs and control changes must run on the UI thread, and the synchronous
                // Invoke makes result final before the code after it reads it.
                this.Invoke(new MethodInvoker(
                    () =>
                    {
                        switch (era.ErrorCode)
                        {
                            case (int)ErrorCodes.DEVICE_NOT_POWERED:
                                MessageBox.Show("Internal power supply is not powering up. Check connections and restart the camera. If problems persists contact Zentrix.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.MEMORY_ALLOCATION_FAILED:
                                MessageBox.Show("Not enough memory is available to operate the camera.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.FILE_OPEN_FAILED:
                                MessageBox.Show("The output file can not be created.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.POWER_FAILURE:
                                MessageBox.Show("Voltage drop on internal power supply. Check connections and restart the camera. If problems persists contact Zentrix.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            // The only Yes/No dialog: Yes leads to the over-current reset below,
                            // No leads to the shutdown branch.
                            case (int)ErrorCodes.LIGHT_WARNING:
                                result = MessageBox.Show("Too much light for the camera. Decrease the illumination! Would you like to reset the protection? If No, HermesView will now exit.", "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.LIGHT_WARNING_OVERLIMIT:
                                // This dialog has only OK, so result becomes OK, which is neither
                                // Yes nor No; the shutdown test below still matches because this
                                // code is not one of the excluded ones.
                                result = MessageBox.Show("Persisting too much light for the camera! The number of allowed reset of the protection circuot has need exceeded. Decrease the illumination and disconnect the camera from the power supply to reset.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.ACQUISITION_OVERFLOW:
                                MessageBox.Show("The Hermes internal memory got full during continous acquisition. Possible data loss.\nReduce frame rate or pixels acquired.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.IO_ERROR:
                                MessageBox.Show("Communication error. Disconnect the camera from the USB port to reset the system.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            case (int)ErrorCodes.PARAMETER_OUT_OF_RANGE:
                                MessageBox.Show("Parameters out of range.", "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                            // For any code without its own case, the message shows the number
                            // followed by the text looked up for it in ErrorCode.
                            default:
                                ErrorCode.TryGetValue(era.ErrorCode, out ErrorString);
                                MessageBox.Show(" Hermes generic error. \nError code: " +
                                                    era.ErrorCode.ToString() + "\n" + ErrorString, "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                break;
                        }

                        // && binds tighter than ||, so this reads as (code is none of overflow,
                        // out-of-range, file-open and light warning) or (light warning answered
                        // No). Example: IO_ERROR meets the first part and shuts down;
                        // LIGHT_WARNING answered Yes meets neither part and keeps running;
                        // LIGHT_WARNING_OVERLIMIT is not excluded, so it also shuts down.
                        if (era.ErrorCode != (int)ErrorCodes.ACQUISITION_OVERFLOW && era.ErrorCode != (int)ErrorCodes.PARAMETER_OUT_OF_RANGE && era.ErrorCode != (int)ErrorCodes.FILE_OPEN_FAILED &&
                            era.ErrorCode != (int)ErrorCodes.LIGHT_WARNING || (era.ErrorCode == (int)ErrorCodes.LIGHT_WARNING && result == DialogResult.No))
                        {
                            // Every control except the control-button panel and Close is disabled
                            // before the exit request, so nothing else can be clicked while the
                            // form closes.
                            bSnap.Enabled = false;
                            bLoadBG.Enabled = false;
                            bLive.Enabled = false;
                            cbBGSubt.Enabled = false;
                            pCButtons.Enabled = true;
                            bClose.Enabled = true;
                            bSave.Enabled = false;
                            pDisplay.Enabled = false;
                            gbGating.Enabled = false;
                            pCSettings.Enabled = false;
                            gbDisplay.Enabled = false;
                            pSyncOut.Enabled = false;
                            // Application.Exit asks the message loops to end and then returns, so
                            // execution continues after Invoke and the state command below is
                            // still sent.
                            System.Windows.Forms.Application.Exit();
                        }

                    }));

                // This local hides the cfg_cmd field. By default it requests Idle, with Idle as
                // the return state.
                BufferSettings cfg_cmd = new BufferSettings(GUIState.Idle);
                cfg_cmd.SetReturnState(GUIState.Idle);
                // An overflow asks for StopContAcq instead of plain Idle so that the continuous
                // acquisition is ended.
                if (era.ErrorCode == (int)ErrorCodes.ACQUISITION_OVERFLOW)
                    cfg_cmd.State = GUIState.StopContAcq;

                // result can only be Yes here after the user accepted the light-warning reset,
                // because Invoke has already finished.
                if (era.ErrorCode == (int)ErrorCodes.LIGHT_WARNING && result == DialogResult.Yes)
                {
                    //reset the over-current protection
                    bp.ok.ResetOverCurrent();
                    // The error flags on both bp.ok and bp are cleared so that later checks see no
                    // pending error.
                    bp.ok.Error = false;
                    bp.ok.ErrorCode = 0;

                    bp.ErrorCode = HermesReturn.OK;
                    // These checks run in order and the last true one wins: with both Live and
                    // ContAcqInProgress set, StopContAcq is sent.
                    if (bp.bitargs.Live)
                        cfg_cmd.State = GUIState.Idle_afterLive;
                    if (bp.bitargs.FLIMlive)
                        cfg_cmd.State = GUIState.Idle_afterFLIMLive;
                    if (bp.bitargs.ContAcqInProgress) cfg_cmd.State = GUIState.StopContAcq;
                }

                // Reached on every path outside demo mode, including after Application.Exit has
                // been called.
                bp.SetViewMode(cfg_cmd);
            }

        }

        /// <summary>
        /// Updates the total size of file recorded from a continous acquisition and shown on screen.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void updateBytes(object sender, EventArgs e)
        {
            // Label text must be set on the UI thread.
            this.Invoke(new MethodInvoker(
                () =>
                {
                    // Each event adds the latest bp.read_bytes amount. Example: three events of
                    // 524288 bytes give 1572864, shown as 1.50 MiB (1572864 / 1048576), with the
                    // decimal separator taken from the current UI culture.
                    total_read_bytes += bp.read_bytes;
                    lReadBytes.Text = "Total data saved: " +
                        (total_read_bytes / 1048576).ToString("N2", System.Globalization.CultureInfo.CurrentUICulture) + " MiB";
                }));
        }

        #endregion

        #region -- Graphic Data handling --

        /// <summary>
        /// With arg.settings set, only the display settings are applied again; otherwise the frame
        /// data for the current mode becomes bitmaps and graph points. After either branch all open
        /// image windows are invalidated, and the FLIM plot may follow.
        /// </summary>
        void updateBitmap(object sender, EventArgs e)
        {
            UpdateBitmapArgs arg = (UpdateBitmapArgs)e;
            // Accumulator for the FLIM-live average, holding up to 2048 pixel values; it is new on
            // each call, so sums from earlier events never carry over.
            int[] tmp = new int[2048];

            //update main and secondary windows
            this.Invoke(new MethodInvoker(
             () =>
             {
                 
                              try
                              {
                                  // Only zoom, size, equalize and the min/max limits are applied,
                                  // and a window gets a new bitmap only when imp, imp2 or imp3
                                  // reports UpdatedBitmap. A zoom of 0 skips the second or third
                                  // window.
                                  if (arg.settings)
                                  {
                                      imp.ImagePUpdateSettings(arg.zoom, arg.nrow, arg.ncol, arg.equalize, arg.MinValue, arg.MaxValue);
                                      if (imp.UpdatedBitmap)
                                          c.SetBitmapData(imp.b);

                                      if (c2 != null && arg.zoom2 != 0)
                                      {
                                          imp2.ImagePUpdateSettings(arg.zoom2, arg.nrow, arg.ncol, arg.equalize, arg.MinValue2, arg.MaxValue2);
                                          if (imp2.UpdatedBitmap)
                                              c2.SetBitmapData(imp2.b);
                                      }

                                      if (c3 != null && arg.zoom3 != 0)
                                      {
                                          imp3.ImagePUpdateSettings(arg.zoom3, arg.nrow, arg.ncol, arg.equalize, arg.MinValue3, arg.MaxValue3);
                                          if (imp3.UpdatedBitmap)
                                              c3.SetBitmapData(imp3.b);
                                      }
                                  }
                                  else
                                  {
                                      // Buffers are read only while holding bp.LockBuffer, so code
                                      // that takes the same lock cannot change them mid-read; the
                                      // settings branch above does not take this lock.
                                      lock (bp.LockBuffer)
                                      {
                                          // Live data, or the frame kept after Live, is a single
                                          // frame per counter in bufl, not a list of frames.
                                          if (arg.Live || arg.fromLive)
                                          {
                                              imp.Im16Bit = arg.bufl.Im16Bit;
                                              imp.MakeBitmap(arg.bufl.l, c.GetGammaValue(), cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);

                                              if (this.countsTime != null)
                                              {
                                                  // One point per active counter entry. pp, the names
                                                  // and the colors have NGraphs slots, so the number
                                                  // of entries with counter 1, 2 or 3 must not exceed
                                                  // NGraphs.
                                                  PointPair[] pp = new PointPair[countsTime.NGraphs];
                                                  string[] gra_names = new string[countsTime.NGraphs];
                                                  Color[] gra_colors = new Color[countsTime.NGraphs];

                                                  for (int i = 0; i < countsTime.NGraphs; i++)
                                                      pp[i] = new PointPair();
                                                  int ngraph = 0;

                                                  // Six selectable entries: counter[ii] picks the
                                                  // buffer (l, l2 or l3) and ColorPalette[ii] the
                                                  // color, while ngraph packs the active entries into
                                                  // consecutive slots. Example: counter {0,2,0,1,0,0}
                                                  // fills slot 0 from l2 with color 1 and slot 1 from
                                                  // l with color 3.
                                                  for (int ii = 0; ii < 6; ii++)
                                                  {
                                                      if (countsTime.counter[ii] == 1)
                                                      {
                                                          // Pixel index is row times 32 plus column; for
                                                          // example pixely 2 and pixelx 5 give 2*32+5 = 69.
                                                          pp[ngraph].Y = arg.bufl.l[countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                          // With rotation set, the legend lists the two
                                                          // coordinates in swapped order.
                                                          if (!rotation)
                                                              gra_names[ngraph] = "Counter 1" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                          else
                                                              gra_names[ngraph] = "Counter 1" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                          // Only Y carries data; X is left at 0 for every live
                                                          // point.
                                                          pp[ngraph].X = 0;
                                                          gra_colors[ngraph] = ColorPalette[ii];
                                                          ngraph++;
                                                      }
                                                      if (countsTime.counter[ii] == 2)
                                                      {
                                                          pp[ngraph].Y = arg.bufl.l2[countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                          if (!rotation)
                                                              gra_names[ngraph] = "Counter 2" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                          else
                                                              gra_names[ngraph] = "Counter 2" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                          pp[ngraph].X = 0;
                                                          gra_colors[ngraph] = ColorPalette[ii];
                                                          ngraph++;
                                                      }
                                                      if (countsTime.counter[ii] == 3)
                                                      {
                                                              pp[ngraph].Y = arg.bufl.l3[countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                          if (!rotation)
                                                              gra_names[ngraph] = "Counter 3" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                          else
                                                              gra_names[ngraph] = "Counter 3" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                          pp[ngraph].X = 0;
                                                          gra_colors[ngraph] = ColorPalette[ii];
                                                          ngraph++;
                                                      }
                                                  }
                                                  // The flag passed is true when force_redraw is set
                                                  // or the state is neither Live nor Idle_afterLive;
                                                  // force_redraw is then cleared, so later live frames
                                                  // pass false until it is set again.
                                                  countsTime.Update_Graph(pp, gra_names, gra_colors, force_redraw || !(State == GUIState.Live || State == GUIState.Idle_afterLive)); 
                                                  force_redraw = false;
                                              }
                                              if (c2 != null)
                                              {
                                                  imp2.Im16Bit = arg.bufl.Im16Bit;
                                                  // The second and third images get neither the
                                                  // subarray flag nor the row count.
                                                  imp2.MakeBitmap(arg.bufl.l2, c2.GetGammaValue(), cbHalfArray.Checked);
                                              }
                                              if (c3 != null)
                                              {
                                                  imp3.Im16Bit = arg.bufl.Im16Bit;
                                                  imp3.MakeBitmap(arg.bufl.l3, c3.GetGammaValue(), cbHalfArray.Checked);
                                              }
                                          }
                                          else
                                          {
                                              // Replay of a stored sequence: buf holds one list of
                                              // frames per counter, and rep.curr_idx selects the
                                              // frame shown.
                                              if (!arg.FLIMlive && !arg.fromFLIMlive)
                                              {
                                                  imp.Im16Bit = arg.buf.Im16Bit;
                                                  imp.MakeBitmap(arg.buf.l[(int)arg.buf.rep.curr_idx], c.GetGammaValue(), cbHalfArray.Checked, cbSubarray.Checked, (int)udRows.Value);
                                                  if (this.countsTime != null)
                                                  {
                                                      try
                                                      {
                                                          double x;
                                                          double y;
                                                          // Unlike live mode, each active entry gets a full
                                                          // series, one point per stored frame, with the frame
                                                          // index as x.
                                                          PointPairList[] pp = new PointPairList[countsTime.NGraphs];
                                                          string[] gra_names = new string[countsTime.NGraphs];
                                                          Color[] gra_colors = new Color[countsTime.NGraphs];

                                                          for (int i = 0; i < countsTime.NGraphs; i++)
                                                              pp[i] = new PointPairList();
                                                          int ngraph = 0;

                                                          for (int ii = 0; ii < 6; ii++)
                                                          {
                                                              if (countsTime.counter[ii] == 1)
                                                              {
                                                                  // Each counter's series is as long as its own list,
                                                                  // so l, l2 and l3 may give series of different
                                                                  // lengths.
                                                                  for (int iii = 0; iii < arg.buf.l.Count; iii++)
                                                                  {
                                                                      x = iii;
                                                                      y = arg.buf.l[iii][countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                                      pp[ngraph].Add(x, y);
                                                                  }
                                                                  if (!rotation)
                                                                    gra_names[ngraph] = "Counter 1" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                                  else
                                                                    gra_names[ngraph] = "Counter 1" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                                  gra_colors[ngraph] = ColorPalette[ii];
                                                                  ngraph++;
                                                              }
                                                              if (countsTime.counter[ii] == 2)
                                                              {
                                                                  for (int iii = 0; iii < arg.buf.l2.Count; iii++)
                                                                  {

                                                                      x = iii;
                                                                      y = arg.buf.l2[iii][countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                                      pp[ngraph].Add(x, y);
                                                                  }
                                                                  if (!rotation)
                                                                    gra_names[ngraph] = "Counter 2" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                                  else
                                                                      gra_names[ngraph] = "Counter 2" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                                  gra_colors[ngraph] = ColorPalette[ii];
                                                                  ngraph++;
                                                              }
                                                              if (countsTime.counter[ii] == 3)
                                                              {
                                                                  for (int iii = 0; iii < arg.buf.l3.Count; iii++)
                                                                  {
                                                                      x = iii;
                                                                      y = arg.buf.l3[iii][countsTime.pixely[ii] * 32 + countsTime.pixelx[ii]];
                                                                      pp[ngraph].Add(x, y);
                                                                  }
                                                                  if (!rotation)
                                                                    gra_names[ngraph] = "Counter 3" + "(" + countsTime.pixely[ii] + "," + countsTime.pixelx[ii] + ")";
                                                                  else
                                                                    gra_names[ngraph] = "Counter 3" + "(" + countsTime.pixelx[ii] + "," + countsTime.pixely[ii] + ")";
                                                                  gra_colors[ngraph] = ColorPalette[ii];
                                                                  ngraph++;
                                                              }
                                                          }
                                                          // The whole series list is passed; this call takes
                                                          // no redraw flag.
                                                          countsTime.Update_Graph_List(pp, gra_names, gra_colors);
                                                      }
                                                      catch (ArgumentOutOfRangeException)
                                                      { }
                                                      finally { force_redraw = false; }


                                                  }
                                                  // The Count checks skip the second and third images
                                                  // when no frames were stored for them, which also
                                                  // avoids indexing an empty list with curr_idx.
                                                  if (c2 != null && arg.buf.l2.Count != 0)
                                                  {
                                                      imp2.Im16Bit = arg.buf.Im16Bit;
                                                      imp2.MakeBitmap(arg.buf.l2[(int)arg.buf.rep.curr_idx], c2.GetGammaValue(), cbHalfArray.Checked);
                                                  }
                                                  if (c3 != null && arg.buf.l3.Count != 0)
                                                  {
                                                      imp3.Im16Bit = arg.buf.Im16Bit;
                                                      imp3.MakeBitmap(arg.buf.l3[(int)arg.buf.rep.curr_idx], c3.GetGammaValue(), cbHalfArray.Checked);
                                                  }
                                                  if (!cbFLIM.Checked)
                                                  {
                                                      lActualFrame.Text = "Frame number:  " + (arg.buf.rep.curr_idx + 1).ToString();
                                                  }
                                                  else
                                                  {
                                                      // Shows the FLIM frame and the step within it, both
                                                      // counted from 1. Example with nFLIMsteps 3 and
                                                      // curr_idx 7: frame 7/3+1 = 3, step 7+1-(3-1)*3 = 2.
                                                      lActualFrame.Text = "FLIM Frame number:  " + ((int)arg.buf.rep.curr_idx / (int)nFLIMsteps.Value + 1).ToString() + "\nFLIM step: " + (arg.buf.rep.curr_idx + 1 - (((int)arg.buf.rep.curr_idx / (int)nFLIMsteps.Value + 1 - 1) * (int)nFLIMsteps.Value)).ToString();

                                                  }
                                                  // The slider is moved to the shown frame only while
                                                  // playing forwards or backwards.
                                                  if (arg.buf.rep.ReplaySetting == ControlReplay.PlayBackwards || arg.buf.rep.ReplaySetting == ControlReplay.PlayForwards)
                                                  {
                                                      hbImSlide.Value = (int)arg.buf.rep.curr_idx;
                                                  }
                                              }
                                              else
                                              {
                                                  //Image summed to obtain FlIM plot
                                                  try
                                                  {
                                                      imp.Im16Bit = arg.buf.Im16Bit;
                                                      // Each pixel is averaged over all stored frames
                                                      // using integer division; example: values 4, 5 and 7
                                                      // sum to 16, and 16/3 gives 5. The loop length comes
                                                      // from the first frame, so an empty list raises the
                                                      // caught exception.
                                                      for (int ii = 0; ii < arg.buf.l[0].Length; ii++)
                                                      {
                                                          for (int iii = 0; iii < arg.buf.l.Count; iii++)
                                                          {
                                                              tmp[ii] += arg.buf.l[iii][ii];
                                                          }
                                                          tmp[ii] = tmp[ii] / arg.buf.l.Count;
                                                      }
                                                      imp.MakeBitmap(tmp, c.GetGammaValue(), cbHalfArray.Checked);
                                                  }
                                                  catch (ArgumentOutOfRangeException)
                                                  { }
                                              }
                                          }
                                      }
                                  }
                                  // Runs after either branch so the windows repaint with whatever
                                  // bitmap they now hold.
                                  c.PictureInvalidate();
                                  if (c2 != null)
                                      c2.PictureInvalidate();
                                  if (c3 != null)
                                      c3.PictureInvalidate();
                                  // Equalized limits come from the values computed during
                                  // MakeBitmap or the settings update above.
                                  if (arg.equalize)
                                  {

                                      c.SetMaxLabel(imp.MaxEq);
                                      c.SetMinLabel(imp.MinEq);
                                      if (c2 != null)
                                      {
                                          c2.SetMaxLabel(imp2.MaxEq);
                                          c2.SetMinLabel(imp2.MinEq);
                                      }
                                      if (c3 != null)
                                      {
                                          c3.SetMaxLabel(imp3.MaxEq);
                                          c3.SetMinLabel(imp3.MinEq);
                                      }
                                  }
                              }
                              catch (ArgumentOutOfRangeException)
                              {
                              }
                              if (cbFLIM.Checked)
                              {

                                  // A FLIM plot is built when curr_idx is the first step of a FLIM
                                  // frame (a multiple of nFLIMsteps) outside Idle_afterFLIMLive,
                                  // or when force_redraw or ChangeReplayMode forces it. Example
                                  // with 4 steps: indexes 0, 4 and 8 plot, 1 to 3 do not. arg.buf
                                  // is read here in every mode, so it must be set whenever cbFLIM
                                  // is checked.
                                  if ((arg.buf.rep.curr_idx % nFLIMsteps.Value == 0 && State != GUIState.Idle_afterFLIMLive) || force_redraw || State == GUIState.ChangeReplayMode)
                                  {
                                      try
                                      {

                                          double x;
                                          double y;
                                          // Series arrays have flim.NGraphs slots, so the number
                                          // of active lines must not exceed it.
                                          PointPairList[] pp = new PointPairList[flim.NGraphs];
                                          string[] gra_names = new string[flim.NGraphs];
                                          Color[] gra_colors = new Color[flim.NGraphs];

                                          for (int ii = 0; ii < flim.NGraphs; ii++)
                                              pp[ii] = new PointPairList();
                                          int ngraph = 0;

                                          // lineIsActive picks the six possible pixels, and ngraph
                                          // packs the active ones into consecutive slots with the
                                          // palette color of their own index.
                                          for (int ii = 0; ii < 6; ii++)
                                          {
                                              if (flim.lineIsActive[ii])
                                              {
                                                  // One point per step, read from the frames of the
                                                  // current FLIM frame. Example with nFLIMsteps 3 and
                                                  // curr_idx 7: the base frame is 7/3*3 = 6, so frames
                                                  // 6, 7 and 8 are read, with x equal to nFLIMshift
                                                  // times iii times GateBinWidth times 0.001 for iii =
                                                  // 0, 1, 2.
                                                  for (int iii = 0; iii < nFLIMsteps.Value; iii++)
                                                  {
                                                      x = (double)(nFLIMshift.Value * iii) * bp.ok.GateBinWidth * 0.001;
                                                      y = arg.buf.l[(int)arg.buf.rep.curr_idx / (int)nFLIMsteps.Value * (int)nFLIMsteps.Value + iii][flim.pixely[ii] * 32 + flim.pixelx[ii]];
                                                      pp[ngraph].Add(x, y);
                                                  }
                                                  if (!rotation)
                                                      gra_names[ngraph] = "Pixel" + "(" + flim.pixely[ii] + "," + flim.pixelx[ii] + ")";
                                                  else
                                                      gra_names[ngraph] = "Pixel" + "(" + flim.pixelx[ii] + "," + flim.pixely[ii] + ")";
                                                  gra_colors[ngraph] = ColorPalette[ii];
                                                  ngraph++;
                                              }
                                          }
                                          // The redraw flag is true when force_redraw is set or
                                          // the state is anything other than FLIMLive.
                                          flim.Update_Graph(pp, gra_names, gra_colors, force_redraw || State != GUIState.FLIMLive);

                                      }
                                      catch (ArgumentOutOfRangeException)
                                      { }
                                      finally { force_redraw = false; }
                                  }
                              }
                          
                 }));
        }

        /// <summary>
        /// Restarts the progress display for a new frame: the bar goes back to 0, then Timer_pb is
        /// enabled with an interval of 500 and started.
        /// </summary>
        void updateStatusBar(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(
                () =>
                {
                    pbSnap.Value = 0;
                    Timer_pb.Enabled = true;
                    Timer_pb.Interval = 500;
                    Timer_pb.Start();
                }));
        }

        /// <summary>
        /// Resets the replay position display: slider range and position go to 0 and the label
        /// shows frame 1 again.
        /// </summary>
        void ClearBuffers(object sender, EventArgs e)
        {
            this.Invoke(new MethodInvoker(
                () =>
                {
                    hbImSlide.Maximum = 0;
                    hbImSlide.Value = 0;
                    lActualFrame.Text = "Frame number:  1";
                }));
        }

        #endregion

        #region Events
        /// <summary>
        /// An error is occurred into hardware
        /// </summary>
        public EventHandler RiseError;

        /// <summary>
        /// Updates the label of total size of files recorded with continous acquisition
        /// </summary>
        public EventHandler UpdateBytes;

        /// <summary>
        /// Events that rises when a new image is acquired
        /// </summary>
        public EventHandler UpdateBitmap;

        /// <summary>
        /// Reset the status bar timer per frame rate
        /// </summary>
        public EventHandler UpdateStatusBar;

        /// <summary>
        /// Events that rise when the label of the image slider cursor needs to be updated
        /// </summary>
        public EventHandler UpdateLabel;

        /// <summary>
        /// Events that rises when it is necessary to enable/disable the buttons
        /// </summary>
        public EventHandler SetEnableButtons;
        #endregion
    }
}
