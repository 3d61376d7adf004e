/*
 * Builds the main camera window and turns user actions into commands for a background acquisition
 * process. The constructor prepares callbacks, the control ranges and a table that maps GUI states
 * to handlers. The Load handler then creates the BackgroundProcess from these, handles its startup
 * error code (offering a demo mode for unrecognised failures) and opens the first counter window.
 * Most actions build a BufferSettings with a target state and a return state and pass it to
 * bp.SetViewMode. Live and snap send the full acquisition settings through sendCommandsBPProcess
 * before their start command, so the new settings apply first. SnapNFrames records whether unsaved
 * frames exist and decides when a discard warning is shown.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using ZedGraph;
using System.Globalization;
using System.Timers;

namespace HermesView {
    public partial class HermesView : System.Windows.Forms.Form {
        /// <summary>
        /// Elapsed is wired to Timer_Tick in the constructor; System.Timers raises Elapsed on a
        /// thread-pool thread unless a SynchronizingObject is set.
        /// </summary>
        System.Timers.Timer Timer_pb = new System.Timers.Timer();
        /// <summary>
        /// imp.b is the bitmap handed to the first counter window in HermesView_Load.
        /// </summary>
        private ImageProcessing imp = new ImageProcessing();
        private ImageProcessing imp2 = new ImageProcessing();
        private ImageProcessing imp3 = new ImageProcessing();
        /// <summary>
        /// State-to-handler table built in the constructor and handed to BackgroundProcess in
        /// HermesView_Load; Dictionary.Add throws on a repeated key, so each state can be
        /// registered only once.
        /// </summary>
        private Dictionary<GUIState, EventHandler> dbevents = new Dictionary<GUIState, EventHandler>();
        private System.Windows.Forms.ToolTip toolTip1 = new System.Windows.Forms.ToolTip();
        /// <summary>
        /// Maps the negative return codes to their names; it is looked up with TryGetValue for the
        /// startup error dialogs.
        /// </summary>
        private Dictionary<int, string> ErrorCode = new Dictionary<int, string>();
        /// <summary>
        /// Filled by TryGetValue; an unknown code leaves it null, which string concatenation turns
        /// into an empty line in the dialog.
        /// </summary>
        string ErrorString = "";
        /// <summary>
        /// Six colours, copied as a block of six into the counter window's ColorList.
        /// </summary>
        Color[] ColorPalette = { Color.Blue, Color.Purple, Color.Magenta , Color.Orange , Color.Green , Color.Chocolate };

        /// <summary>
        /// Starts true but HermesView_Load sets it to the inverse of cbRotate, so after load it is
        /// false while the box is checked.
        /// </summary>
        public bool rotation = true;

        public HermesView() {
            // Set before InitializeComponent so the form is built under en-US; the N2/F2
            // formatting below passes CurrentUICulture, so numbers show '.' as the decimal
            // separator.
            System.Threading.Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-US", false);
            InitializeComponent();

            // These delegate fields must be created before the dbevents.Add calls below; otherwise
            // the table would store null handlers.
            SetEnableButtons = new EventHandler(setEnableButtons);
            UpdateBitmap = new EventHandler(updateBitmap);
            RiseError = new EventHandler(riseError);
            UpdateBytes = new EventHandler(updateBytes);
            UpdateLabel = new EventHandler(updateLabel);
            UpdateStatusBar = new EventHandler(updateStatusBar);

            nBinnNorm.Value = 5;
            hbExpTimeNorm.Value = 5200;
            // Exposure steps are whole multiples of OKelly.MIN_FRAME, and a page step is ten of
            // them.
            hbExpTimeNorm.Minimum = OKelly.MIN_FRAME;
            hbExpTimeNorm.Maximum = 250640;
            hbExpTimeNorm.LargeChange = OKelly.MIN_FRAME * 10;
            hbExpTimeNorm.SmallChange = OKelly.MIN_FRAME;
            hbHwIntegAdv.Minimum = OKelly.MIN_FRAME_ADV;
            hbHwIntegAdv.Maximum = OKelly.MAX_FRAME_ADV;
            hbHwIntegAdv.LargeChange = 10;
            hbHwIntegAdv.SmallChange = 1;
            hbHwIntegAdv.Value = 5200;
            // The exposure label shows the slider value times the clock period, in FormatNumber's
            // units.
            lExpTimeNorm.Text = FormatNumber(hbExpTimeNorm.Value * OKelly.CLK_PER);
            lHwIntegNorm.Text = FormatNumber(10.4);
            lHwIntegAdv.Text = FormatNumber(hbHwIntegAdv.Value * OKelly.CLK_PER);
            lExpTimeAdv.Text = "-";
            lActualFrame.Text = "";

            // Every display-type state shares the bitmap redraw handler, continuous acquisition
            // shows a byte count instead, and Error and Clear get their own handlers.
            dbevents.Add(GUIState.Display, UpdateBitmap);
            dbevents.Add(GUIState.Live, UpdateBitmap);
            dbevents.Add(GUIState.FLIMLive, UpdateBitmap);
            dbevents.Add(GUIState.UpdateBitmapSettings, UpdateBitmap);
            dbevents.Add(GUIState.ChangeReplayMode, UpdateBitmap);
            dbevents.Add(GUIState.Play, UpdateBitmap);
            dbevents.Add(GUIState.Error, RiseError);
            dbevents.Add(GUIState.Clear, ClearBuffers);
            dbevents.Add(GUIState.ContAcq, UpdateBytes);
            dbevents.Add(GUIState.ContAcqWaitTrigger, UpdateBytes);
            dbevents.Add(GUIState.Idle_afterLive, UpdateBitmap);
            dbevents.Add(GUIState.Idle_afterFLIMLive, UpdateBitmap);

            toolTip1.ShowAlways = true;
            toolTip1.SetToolTip(this.bPlay, "Play the sequence of images");
            toolTip1.SetToolTip(this.bPlayRev, "Play the sequence of images reverse");
            toolTip1.SetToolTip(this.bLive, "Start live mode");
            toolTip1.SetToolTip(this.bContAcq, "Start Continuous Acquisition");
            toolTip1.SetToolTip(this.bSnap, "Snap images");
            toolTip1.SetToolTip(this.bSave, "Save the buffer to TIFF file");
            toolTip1.SetToolTip(this.bSaveHermes, "Save the buffer to Hermes file");
            toolTip1.SetToolTip(this.bClose, "Close the program");
            toolTip1.SetToolTip(this.bLast, "Go to the last frame");
            toolTip1.SetToolTip(this.bPlusOne, "Go to the next frame");
            toolTip1.SetToolTip(this.bMinusOne, "Go to the previous frame");
            toolTip1.SetToolTip(this.bFirst, "Go to the first frame");
            toolTip1.SetToolTip(this.bLoadBG, "Acquire a background frame");
            toolTip1.SetToolTip(this.cbEqualizer, "Equalize the displayed image");
            toolTip1.SetToolTip(this.bContinuousPlay, "Continuous play");

            Timer_pb.Elapsed += new ElapsedEventHandler(Timer_Tick);

            // Names are keyed by the negative int value of the return code, matching the
            // (int)bp.ErrorCode casts in HermesView_Load.
            ErrorCode.Add(-1, "USB_DEVICE_NOT_RECOGNIZED");
            ErrorCode.Add(-3, "CAMERA_NOT_POWERING_UP");
            ErrorCode.Add(-5, "COMMUNICATION_ERROR");
            ErrorCode.Add(-6, "OUT_OF_BOUND");
            ErrorCode.Add(-7, "MISSING_DLL");
            ErrorCode.Add(-8, "EMPTY_BUFFER");
            ErrorCode.Add(-9, "NOT_EN_MEMORY");
            ErrorCode.Add(-10, "NULL_POINTER");
            ErrorCode.Add(-11, "INVALID_OP");
            ErrorCode.Add(-12, "UNABLE_CREATE_FILE ");
            ErrorCode.Add(-13, "UNABLE_READ_FILE");
            ErrorCode.Add(-14, "FIRMWARE_NOT_COMPATIBLE");
            ErrorCode.Add(-15, "POWER_SUPPLY_ERROR");
            ErrorCode.Add(-16, "TOO_MUCH_LIGHT");
            ErrorCode.Add(-17, "INVALID_NIMG_CORRELATION");
            ErrorCode.Add(-18, "Hermes_MEMORY_FULL");
            ErrorCode.Add(-19, "PERSISTING_TOO_MUCH_LIGHT");
        }

        /// <summary>
        /// Connects to the device and sets up the UI once the form loads. The startup error checks
        /// run in a fixed order, and the TOO_MUCH_LIGHT branch can reset bp.ErrorCode to OK. That
        /// is why the catch-all test further down must come after it.
        /// </summary>
        private void HermesView_Load(object sender, System.EventArgs e) {            

            // The background process gets the UI callbacks and the state table; its constructor
            // leaves the startup result in bp.ErrorCode.
            bp = new BackgroundProcess(SetEnableButtons, UpdateLabel, UpdateStatusBar, dbevents);
            bp.parent = this;
            int err_code;
            if (bp.ErrorCode == HermesReturn.FIRMWARE_NOT_COMPATIBLE) {
                // Queries the device so firmware, SDK, serial and ID can be shown in the message.
                bp.ok.Hermes_DeviceInfo();
                MessageBox.Show("Firmware not compatible.\n"
                               + "Contact PELTARIA to update the firmware of your Hermes.\n\n"
                               + "Hermes camera firmware version: " + bp.ok.FW_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.FW_Custom_Version.ToString()
                               + "\nHermes - SDK  version: " + bp.ok.SDK_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.SDK_Custom_Version.ToString()
                               + "\nCamera serial: " + bp.ok.Camera_serial
                               + "\nCamera Unique ID: " + bp.ok.Camera_ID
                               + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A",
                    "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
            if (bp.ErrorCode == HermesReturn.USB_PORT_NOT_EN_POWER) {
                // err_code keeps the numeric value so the dialog shows both the number and its
                // name.
                ErrorCode.TryGetValue((int)bp.ErrorCode, out ErrorString);
                err_code = (int)bp.ErrorCode;
                bp.ok.Hermes_DeviceInfo();
                MessageBox.Show("Problem with internal power supplies. Try to reduce light on detector. If problem persists contact PELTARIA.\n\n"
                    + "Error Code: " + err_code + "\n" + ErrorString + "\n\n"
                    + "Hermes camera firmware version: " + bp.ok.FW_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.FW_Custom_Version.ToString()
                    + "\nHermes - SDK  version: " + bp.ok.SDK_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.SDK_Custom_Version.ToString()
                    + "\nCamera serial: " + bp.ok.Camera_serial
                    + "\nCamera Unique ID: " + bp.ok.Camera_ID
                    + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A",
                    "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
            if (bp.ErrorCode == HermesReturn.PERSISTING_TOO_MUCH_LIGHT) {
                ErrorCode.TryGetValue((int)bp.ErrorCode, out ErrorString);
                err_code = (int)bp.ErrorCode;
                bp.ok.Hermes_DeviceInfo();
                MessageBox.Show("The internal over-illumination protection has been reset too many times, " +
                    "but it still triggers. Disconnect the power supply and keep the detector completely in dark. If problem persists contact PELTARIA.\n\n"
                    + "Error Code: " + err_code + "\n" + ErrorString + "\n\n"                    
                    + "Hermes camera firmware version: " + bp.ok.FW_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.FW_Custom_Version.ToString()
                    + "\nHermes - SDK  version: " + bp.ok.SDK_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.SDK_Custom_Version.ToString()
                    + "\nCamera serial: " + bp.ok.Camera_serial
                    + "\nCamera Unique ID: " + bp.ok.Camera_ID
                    + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A",
                    "HermesView", MessageBoxButtons.OK, MessageBoxIcon.Error);
                Application.Exit();
            }
            if (bp.ErrorCode == HermesReturn.TOO_MUCH_LIGHT) {
                ErrorCode.TryGetValue((int)bp.ErrorCode, out ErrorString);
                err_code = (int)bp.ErrorCode;
                // Only the serial and version queries run here, which fill the fields that the
                // dialog reads.
                bp.ok.Get_Camera_Serial();
                bp.ok.Software_Version();
                if (MessageBox.Show("The internal over-illumination protection has been triggered! " +
                    "If you would you like to reset it, reduce light level and click Yes. Otherwise, HermesView will close and you will have to power cycle the camera to reset the protection. \n\n"
                + "Error Code: " + err_code + "\n" + ErrorString + "\n\n"                    
                + "Hermes camera firmware version: " + bp.ok.FW_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.FW_Custom_Version.ToString()
                + "\nHermes - SDK  version: " + bp.ok.SDK_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.SDK_Custom_Version.ToString()
                + "\nCamera serial: " + bp.ok.Camera_serial
                + "\nCamera Unique ID: " + bp.ok.Camera_ID
                + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A",
                "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.Yes) {
                    // On Yes the protection is reset and the code cleared, so the catch-all branch
                    // below does not treat this case as a failed start.
                    bp.ok.ResetOverCurrent(); //reset internal protection
                    bp.ErrorCode = HermesReturn.OK;
                }
                else {
                    Application.Exit();
                }
            }
            // Catch-all for any nonzero code not handled above, such as a USB or communication
            // failure.
            if (bp.ErrorCode != 0 && bp.ErrorCode != HermesReturn.FIRMWARE_NOT_COMPATIBLE
                && bp.ErrorCode != HermesReturn.TOO_MUCH_LIGHT && bp.ErrorCode != HermesReturn.USB_PORT_NOT_EN_POWER
                && bp.ErrorCode != HermesReturn.PERSISTING_TOO_MUCH_LIGHT) {
                ErrorCode.TryGetValue((int)bp.ErrorCode, out ErrorString);
                err_code = (int)bp.ErrorCode;                
                bp.ok.Hermes_DeviceInfo();
                if (MessageBox.Show("The device has not been properly started. Is one connected? Check the USB connection and try again.\n\n"
                    + "Error Code: " + err_code
                    + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A"
                    + "\n\nDo you want to start DEMO mode?", "HermesView"
                    , MessageBoxButtons.YesNo, MessageBoxIcon.Error) == DialogResult.No) {
                    // Return skips the remaining setup, which would otherwise query a device that
                    // did not start.
                    Application.Exit();
                    return;
                }
                else {
                    // Demo mode runs without hardware; the refresh timer drives the display
                    // instead of the camera.
                    demo_mode = true;
                    bp.refresh_timer.Enabled = true;
                    bp.refresh_timer.Interval = 10;
                    bp.refresh_timer.Start();
                }
            }

            // Version and serial are read again only with a working device; in demo mode the
            // fields keep whatever values they already hold.
            if (!demo_mode) {
                bp.ok.Software_Version();
                bp.ok.Get_Camera_Serial();
            }

            lDevice.Text = "Hermes camera firmware version: " + bp.ok.FW_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.FW_Custom_Version.ToString()
                         + "\nHermes - SDK  version: " + bp.ok.SDK_version.ToString("N2", CultureInfo.CurrentUICulture) + bp.ok.SDK_Custom_Version.ToString()
                         + "\nCamera serial: " + bp.ok.Camera_serial
                         + "\nCamera Unique ID: " + bp.ok.Camera_ID
                         + "\nHermesView version: " + 1.01f.ToString("N2", CultureInfo.CurrentUICulture) + "A";
            if (!demo_mode) {
                // Device-derived labels are filled only outside demo mode, because each needs a
                // call into bp.ok.
                this.lHoldoff.Text = bp.ok.GetHoldOff((ushort)hbHoldoff.Value) + " ns";
                // The gate value is taken as a percentage of 20 ns, so a GetGate result of 50
                // shows 20.0 * 0.5 = 10.00 ns.
                this.lLength1.Text = "Width % = " + (20.0 * (bp.ok.GetGate(1, (short)udLen1.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
                this.lLength2.Text = "Width % = " + (20.0 * (bp.ok.GetGate(2, (short)udLen2.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
                this.lLength3.Text = "Width % = " + (20.0 * (bp.ok.GetGate(3, (short)udLen3.Value) / 100.0)).ToString("F2", CultureInfo.CurrentUICulture) + " ns";
                this.lFLIMLength.Text = this.lLength1.Text;
                // Values are per mille of the gate bin width, so with a bin width of 20 ns and
                // udShift1 at 500 the label shows 20 * 500 / 1000 = 10.0 ns.
                this.lDelay1.Text = "Delay ‰ = " + (bp.ok.GateBinWidth * (double)udShift1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
                this.lGap1.Text = "Gap1 ‰ = " + (bp.ok.GateBinWidth * (double)udGap1.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
                this.lGap2.Text = "Gap2 ‰ = " + (bp.ok.GateBinWidth * (double)udGap2.Value / 1000.0).ToString("N1", CultureInfo.CurrentUICulture) + " ns";
            }
            // Index 0 is the internal sync, so ExtTrigger is sent as false in the first settings
            // command.
            comboSyncIn.SelectedIndex = 0;
            // The first settings command goes out while State still holds its earlier value, and
            // State becomes Idle just after. The holdoff command that follows then returns to
            // Idle.
            sendCommandsBPProcess();
            State = GUIState.Idle;
            BufferSettings cfg_cmd = new BufferSettings(GUIState.UpdateHoldOff);
            cfg_cmd.SetReturnState(State);
            cfg_cmd.HoldOff = (ushort)hbHoldoff.Value;
            bp.SetViewMode(cfg_cmd);
            // Checking the box makes rotation false, and later bitmap settings use that value for
            // the row and column counts.
            cbRotate.Checked = true;
            rotation = !cbRotate.Checked;
            c = new Counter_Window();
            c.parent = this;  //save the GUI object into the Counter_Window
            c.Owner = this;
            c.counter_number = 1;
            // Bounds put the counter window just right of the main form, as wide as the form is
            // tall and half as high.
            Array.Copy(ColorPalette, c.ColorList, 6);
            c.SetBounds(Location.X + this.Width, Location.Y, this.Height, this.Height/2);
            c.Show();
            c.Text = "Counter 1";
            // The counter window shares imp.b instead of holding a bitmap of its own.
            c.SetBitmapData(this.imp.b); //connect the bitmap of the 2nd window to the Display_Window          
            // Toggling on and then off makes the checkbox change twice and leaves it unchecked.
            cbFlipHoriz.Checked = true;
            cbFlipHoriz.Checked = false;
            //move the counter window
            SetPos_1Win();
        }

        /// <summary>
        /// Gathers every acquisition setting from the controls into the shared cfg_cmd field and
        /// queues it. Exposure, frame count and binning come from the Advanced or Normal set of
        /// controls, depending on Advanced_mode. The return state is the current State, so the
        /// background process returns to the same mode after applying them.
        /// </summary>
        private void sendCommandsBPProcess() {
            cfg_cmd = new BufferSettings(GUIState.UpdateSettings);
            cfg_cmd.Exposure = Advanced_mode ? hbHwIntegAdv.Value : hbExpTimeNorm.Value;
            cfg_cmd.NFrames = (int)(Advanced_mode ? nFramesAdv.Value : nFramesNorm.Value);
            cfg_cmd.NSum = (ushort)(Advanced_mode ? nBinnAdv.Value : nBinnNorm.Value);
            cfg_cmd.NCounters = (ushort)udNcounters.Value;
            cfg_cmd.SetReturnState(State);
            cfg_cmd.Advanced_mode = Advanced_mode;
            cfg_cmd.BgSubt = cbBGSubt.Checked;
            cfg_cmd.EnDTC = cbEnDTC.Checked;
            // Any sync-in choice other than index 0 selects the external trigger.
            cfg_cmd.ExtTrigger = comboSyncIn.SelectedIndex != 0;
            cfg_cmd.Multi_sync_frames = (ushort)udMultiSyncFrames.Value;
            // These three flags use the State enum (Enabled or Disabled) rather than bool, which
            // is why the global:: qualification is needed to reach it.
            cfg_cmd.HalfArray = cbHalfArray.Checked ? global::HermesView.State.Enabled : global::HermesView.State.Disabled;
            cfg_cmd.Force8bit = cbForce8bit.Checked ? global::HermesView.State.Enabled : global::HermesView.State.Disabled;
            cfg_cmd.Signed_data = cbSignedData.Checked ? global::HermesView.State.Enabled : global::HermesView.State.Disabled;
            cfg_cmd.FLIM = cbFLIM.Checked;
            cfg_cmd.FLIMShift = (ushort)nFLIMshift.Value;
            cfg_cmd.FLIMStart = (short)nFLIMstart.Value;
            cfg_cmd.FLIMSteps = (ushort)nFLIMsteps.Value;
            cfg_cmd.FLIMLength = (short)nFLIMLength.Value;
            cfg_cmd.SubArray = cbSubarray.Checked;
            cfg_cmd.NRows = (ushort)udRows.Value;
            // Sync out is None unless enabled, then Frame when the frame radio button is chosen
            // and Gate_Clk otherwise.
            if (cbSyncOut.Checked) {
                if (rbFrameSync.Checked == true) cfg_cmd.SyncOut = TriggerMode.Frame;
                else cfg_cmd.SyncOut = TriggerMode.Gate_Clk;
            }
            else {
                cfg_cmd.SyncOut = TriggerMode.None;
            }
            bp.SetViewMode(cfg_cmd);
        }

        /// <summary>
        /// Sends only display settings (scaling, zoom, image shape and replay direction) without
        /// touching acquisition settings. The hold-off slider and other callers use it to refresh
        /// the picture.
        /// </summary>
        public void SendUpdateBitmapSettings() {
            cfg_cmd = new BufferSettings(GUIState.UpdateBitmapSettings);
            cfg_cmd.SetReturnState(State);
            // With FLIM on, one bitmap set has as many frames as FLIM steps.
            if (cbFLIM.Checked) cfg_cmd.NFrames = (int)nFLIMsteps.Value;            
            cfg_cmd.Equalize = cbEqualizer.Checked;
            cfg_cmd.MinValue = c.GetMinValue();
            cfg_cmd.MaxValue = c.GetMaxValue();
            // The second and third counter windows are optional, and their limits and zoom are
            // sent only when those windows exist.
            if (c2 != null) { cfg_cmd.MinValue2 = c2.GetMinValue(); cfg_cmd.MaxValue2 = c2.GetMaxValue(); }
            if (c3 != null) { cfg_cmd.MinValue3 = c3.GetMinValue(); cfg_cmd.MaxValue3 = c3.GetMaxValue(); }
            cfg_cmd.Zoom = (ushort)c.GetZoom();
            if (c2 != null) { cfg_cmd.Zoom2 = (ushort)c2.GetZoom(); }
            if (c3 != null) { cfg_cmd.Zoom3 = (ushort)c3.GetZoom(); }
            // Full array: 64 rows by 32 columns when rotation is true, and 32 by 64 when false.
            // The half array gives 32 by 32 either way.
            cfg_cmd.nrow = (rotation && !cbHalfArray.Checked) ? (ushort)64 : (ushort)32;
            cfg_cmd.ncol = (!rotation && !cbHalfArray.Checked) ? (ushort)64 : (ushort)32;
            // The subarray overrides the shape: with rotation false and udRows at 16, the image is
            // 32 rows by 16 columns, and with rotation true it is 16 rows by 32 columns.
            if (cbSubarray.Checked) {
                cfg_cmd.ncol = !rotation ? (ushort)udRows.Value : (ushort)32;
                cfg_cmd.nrow = !rotation ? (ushort)32 : (ushort)udRows.Value;
            }
            // Playback resumes from the current replay index. If both play buttons are checked,
            // the backwards block runs last and wins.
            if (bPlay.Checked) {
                cfg_cmd.rep.ReplaySetting = ControlReplay.PlayForwards;
                cfg_cmd.rep.curr_idx = bp.bufl.rep.curr_idx;
            }
            if (bPlayRev.Checked) {
                cfg_cmd.rep.ReplaySetting = ControlReplay.PlayBackwards;
                cfg_cmd.rep.curr_idx = bp.bufl.rep.curr_idx;
            }
            bp.SetViewMode(cfg_cmd);
        }

        /// <summary>
        /// Scales a value by its size: up to 999 it stays in the base unit, 2500 gives "2.50 ms",
        /// 3,000,000 gives "3.00 s" and 7.2e9 gives 7.2e9 / 3.6e9 = "2.00 h". Zero and negative
        /// values also fall through to the base unit.
        /// </summary>
        private string FormatNumber(double num) {
            if (num > 999 && num <= 999999) return Math.Round(num / 1000, 2).ToString("N2", CultureInfo.CurrentUICulture) + " ms";
            if (num > 999999 && num <= 1000000000) return Math.Round(num / 1000000, 2).ToString("N2", CultureInfo.CurrentUICulture) + " s";
            if (num > 1000000000) return Math.Round(num / (1000000.0 * 3600), 2).ToString("N2", CultureInfo.CurrentUICulture) + " h";
            else return Math.Round(num, 2).ToString("N2", CultureInfo.CurrentUICulture) + " " + Convert.ToChar(956).ToString()+"s";
        }
        /// <summary>
        /// Same idea with nanoseconds as the base: 500 gives "500.00 ns", 1500 gives 1.50 in the
        /// next unit up, and 2,500,000 gives "2.50 ms".
        /// </summary>
        private string FormatNumberNs(double num) {
            if (num > 999 && num <= 999999) return (num / 1000).ToString("N2", CultureInfo.CurrentUICulture) + " " + Convert.ToChar(956).ToString() + "s"; 
            if (num > 999999 && num <= 1000000000) return (num / 1000000).ToString("N2", CultureInfo.CurrentUICulture) + " ms";
            if (num > 1000000000) return (num / 1000000000).ToString("N2", CultureInfo.CurrentUICulture) + " s";            
            else return num.ToString("N2", CultureInfo.CurrentUICulture) + " ns";
        }

        private void bClose_Click(object sender, System.EventArgs e) {
            bool response = true;
            // The prompt appears only when frames are held and the device reported no error; No is
            // the default button.
            if (SnapNFrames > 0 && bp.ErrorCode == 0) {
                response = MessageBox.Show("The acquired data were not saved. If you continue, the saved data will be lost. \nDo you want to quit the program?",
                    "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == DialogResult.Yes;
            }
            if (response) {
                // Quit is sent to the background process before the application exits.
                BufferSettings cfg_cmd = new BufferSettings(GUIState.Quit);
                bp.SetViewMode(cfg_cmd);
                Application.Exit();
            }
        }

        /// <summary>
        /// The Live button toggles between start and stop. When it stops it asks the background
        /// process to keep the last bitmap, and when it starts it first confirms discarding any
        /// snapped frames. The FLIM branch also forces the frame count to 1 and locks it while FLIM
        /// live runs.
        /// </summary>
        private void bLive_Click(object sender, System.EventArgs e) {
            if (!cbFLIM.Checked) {
                BufferSettings cfg_cmd = new BufferSettings(GUIState.Idle_afterLive);
                cfg_cmd.SetReturnState(GUIState.Idle_afterLive);
                if (State == GUIState.Live) {
                    cfg_cmd.State = GUIState.Idle_afterLive;
                    // Without this flag the bitmap from the stopped live run would not be
                    // acquired.
                    bp.bitargs.fromLive = true; //it allows to acquire the bitmap also in this case
                    bp.SetViewMode(cfg_cmd);
                    // The row count is locked while live runs and unlocked here on stop, but only
                    // when the subarray is in use.
                    if (cbSubarray.Checked) udRows.Enabled = true;
                    
                }
                else {
                    DialogResult result1;
                    if (SnapNFrames > 0) result1 = MessageBox.Show("The acquired data were not saved. If you continue, the saved data will be lost. Do you want to procede anyway?",
                    "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    else result1 = DialogResult.Yes;
                    if (result1 == DialogResult.Yes) {
                        SnapNFrames = 0;
                        force_redraw = true;
                        // The label is 1-based, so clearing to zero frames shows "Frame number:
                        // 1".
                        lActualFrame.Text = "Frame number:  " + (SnapNFrames + 1).ToString();
                        hbImSlide.Value = (int)SnapNFrames;
                        cfg_cmd.State = GUIState.StartLive;
                        cfg_cmd.SetReturnState(GUIState.Live);
                        // Settings go out before StartLive so the live run uses the current
                        // control values.
                        sendCommandsBPProcess();
                        bp.SetViewMode(cfg_cmd);
                        udRows.Enabled = false;
                    }
                }
            }
            else {
                BufferSettings cfg_cmd = new BufferSettings(GUIState.Idle_afterFLIMLive);
                cfg_cmd.SetReturnState(GUIState.Idle_afterFLIMLive);
                if (State == GUIState.FLIMLive) {
                    cfg_cmd.State = GUIState.Idle_afterFLIMLive;
                    bp.bitargs.fromFLIMlive = true; //it allows to acquire the bitmap also in this case
                    bp.SetViewMode(cfg_cmd);
                    nFramesAdv.Enabled = true;
                    nFramesNorm.Enabled = true;                   
                } 
                else {
                    DialogResult result1;
                    if (SnapNFrames > 0) result1 = MessageBox.Show("The acquired data were not saved. If you continue, the saved data will be lost. Do you want to procede anyway?",
                    "HermesView", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    else result1 = DialogResult.Yes;
                    if (result1 == DialogResult.Yes) {
                        SnapNFrames = 0;
                        force_redraw = true;
                        lActualFrame.Text = "Frame number:  " + (SnapNFrames + 1).ToString();
                        hbImSlide.Value = (int)SnapNFrames;
                        // FLIM live uses one frame per step; the frame count controls are forced
                        // to 1 and locked until FLIM live stops.
                        nFramesNorm.Value = 1;
                        nFramesAdv.Value = 1;
                        nFramesAdv.Enabled = false;
                        nFramesNorm.Enabled = false;
                        sendCommandsBPProcess();
                        // The FLIM command carries the step count as its frame count, for example
                        // 8 steps gives 8 frames.
                        cfg_cmd.NFrames = (int)nFLIMsteps.Value;
                        cfg_cmd.State = GUIState.FLIMLive;
                        bp.SetViewMode(cfg_cmd);
                    }
                }
            }
        }

        /// <summary>
        /// Starts a snap, or cancels one that is waiting for an external trigger. The discard
        /// warning is skipped while waiting. Long acquisitions need confirmation: a duration above
        /// 5,000,000 in FormatNumber's base unit, which it shows as "5.00 s", opens a second
        /// prompt.
        /// </summary>
        private void bSnap_Click(object sender, System.EventArgs e) {
            DialogResult result1;
            BufferSettings cfg_cmd = new BufferSettings(GUIState.Idle);
            // By default a finished snap returns to Display; an external trigger changes the
            // return state to SnapTriggered below.
            cfg_cmd.SetReturnState(GUIState.Display);
            if (SnapNFrames >= 1 && State != GUIState.SnapWaitTrigger) {
                result1 = MessageBox.Show("WARNING - The previously acquired images will be deleted!\nDo you want to continue?", "HermesView", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            else result1 = DialogResult.OK;

            // FLIM duration scales with the FLIM frame time as well as totacq.
            if (result1 == DialogResult.OK && cbFLIM.Checked && (totacq * bp.ok.FLIMFrameTime * OKelly.CLK_PER > 5000*1000)) {
                result1 = MessageBox.Show("WARNING - The acquisition will require " + FormatNumber(totacq * bp.ok.FLIMFrameTime * OKelly.CLK_PER) + ".\nDo you want to continue?", "HermesView", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }

            if (result1 == DialogResult.OK && cbFLIM.Checked == false && (totacq * OKelly.CLK_PER > 5000 * 1000)) {
                result1 = MessageBox.Show("WARNING - The acquisition will require " + FormatNumber(totacq * OKelly.CLK_PER) + ".\nDo you want to continue?", "HermesView", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
            if (result1 == DialogResult.OK) {
                ResetSnap = true;
                if (State != GUIState.SnapWaitTrigger) {
                    sendCommandsBPProcess();
                    if (cbFLIM.Checked) {
                        // With FLIM the total is frames times steps, so 10 frames and 8 steps give
                        // 80.
                        SnapNFrames = (uint)(Advanced_mode ? nFramesAdv.Value : nFramesNorm.Value) * (uint)nFLIMsteps.Value;                        
                    }
                    else {
                        SnapNFrames = (uint)(Advanced_mode ? nFramesAdv.Value : nFramesNorm.Value);
                    }
                    cfg_cmd.NFrames = (int)SnapNFrames;                    
                    cfg_cmd.State = comboSyncIn.SelectedIndex == 0 ? GUIState.Snap : GUIState.SnapWaitTrigger;
                    if (comboSyncIn.SelectedIndex != 0) {
                        cfg_cmd.SetReturnState(GUIState.SnapTriggered);
                    } //there is no button to wait for the internal ADC trigger, only for the external signal
                }
                else {
                    // Pressing Snap while waiting cancels the wait, returns to the state saved
                    // before waiting and clears the frame count.
                    cfg_cmd.State = GUIState.StopWaitTrigger;
                    cfg_cmd.SetReturnState(StateDuringWaitForTrigger);
                    SnapNFrames = 0;
                }
                bp.SetViewMode(cfg_cmd);
                lFileSize.Visible = true;
                lReadBytes.Visible = false;
            }
        }

        /// <summary>
        /// Acts only at EndScroll, so dragging the slider sends one command when released rather
        /// than one per movement. The hold-off is applied first and the display settings are sent
        /// after it.
        /// </summary>
        private void hbHoldoff_Scroll(object sender, ScrollEventArgs e) {
            if (e.Type == ScrollEventType.EndScroll) {
                this.lHoldoff.Text = (bp.ok.GetHoldOff((ushort)hbHoldoff.Value)) + " ns";
                cfg_cmd = new BufferSettings(GUIState.UpdateHoldOff);
                cfg_cmd.SetReturnState(State);
                cfg_cmd.HoldOff = (ushort)hbHoldoff.Value;
                bp.SetViewMode(cfg_cmd);
                SendUpdateBitmapSettings();
            }
        }

        /// <summary>
        /// The guard skips the command when nothing was snapped or a replay change is still
        /// pending. The replay keeps its direction and continuous flag, and only the index moves:
        /// 100 frames go to index 99.
        /// </summary>
        private void bLast_Click(object sender, System.EventArgs e) {
            if ((SnapNFrames > 0) && State != GUIState.ChangeReplayMode) {
                BufferSettings cfg_cmd = new BufferSettings(GUIState.ChangeReplayMode);
                cfg_cmd.SetReturnState(State);
                cfg_cmd.rep.Set(SnapNFrames, bp.bufl.rep.ReplaySetting, SnapNFrames - 1, bp.bufl.rep.ContReplay);
                bp.SetViewMode(cfg_cmd);
                hbImSlide.Value = hbImSlide.Maximum;
            }
        }

        /// <summary>
        /// Same as bLast_Click but jumps to index 0 and moves the slider to its minimum.
        /// </summary>
        private void bFirst_Click(object sender, System.EventArgs e) {
            if ((SnapNFrames > 0) && State != GUIState.ChangeReplayMode) {
                BufferSettings cfg_cmd = new BufferSettings(GUIState.ChangeReplayMode);
                cfg_cmd.SetReturnState(State);
                cfg_cmd.rep.Set(SnapNFrames, bp.bufl.rep.ReplaySetting, 0, bp.bufl.rep.ContReplay);
                bp.SetViewMode(cfg_cmd);
                hbImSlide.Value = hbImSlide.Minimum;
            }
        }
    }
}
