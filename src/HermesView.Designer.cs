namespace HermesView
{
    public partial class HermesView
    {
        private void InitializeComponent()
        {
            this.lDevice = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pCSettings = new System.Windows.Forms.Panel();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.cbEnDTC = new System.Windows.Forms.CheckBox();
            this.hbHoldoff = new System.Windows.Forms.HScrollBar();
            this.lHoldoff = new System.Windows.Forms.Label();
            this.gbGating = new System.Windows.Forms.GroupBox();
            this.tabpGate = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.lLength3 = new System.Windows.Forms.Label();
            this.udLen3 = new System.Windows.Forms.NumericUpDown();
            this.lGap2 = new System.Windows.Forms.Label();
            this.udGap2 = new System.Windows.Forms.NumericUpDown();
            this.lLength2 = new System.Windows.Forms.Label();
            this.udLen2 = new System.Windows.Forms.NumericUpDown();
            this.lGap1 = new System.Windows.Forms.Label();
            this.udGap1 = new System.Windows.Forms.NumericUpDown();
            this.cbGate3En = new System.Windows.Forms.CheckBox();
            this.cbGate2En = new System.Windows.Forms.CheckBox();
            this.lLength1 = new System.Windows.Forms.Label();
            this.udLen1 = new System.Windows.Forms.NumericUpDown();
            this.lDelay1 = new System.Windows.Forms.Label();
            this.udShift1 = new System.Windows.Forms.NumericUpDown();
            this.cbGate1En = new System.Windows.Forms.CheckBox();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.lFLIMLength = new System.Windows.Forms.Label();
            this.nFLIMLength = new System.Windows.Forms.NumericUpDown();
            this.cbFLIM = new System.Windows.Forms.CheckBox();
            this.label8 = new System.Windows.Forms.Label();
            this.nFLIMsteps = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.nFLIMstart = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.nFLIMshift = new System.Windows.Forms.NumericUpDown();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.lCoarseStop3 = new System.Windows.Forms.Label();
            this.lCoarseStart3 = new System.Windows.Forms.Label();
            this.lCoarseStop2 = new System.Windows.Forms.Label();
            this.lCoarseStart2 = new System.Windows.Forms.Label();
            this.lCoarseStop1 = new System.Windows.Forms.Label();
            this.lCoarseStart1 = new System.Windows.Forms.Label();
            this.udCoarseGateStop3 = new System.Windows.Forms.NumericUpDown();
            this.udCoarseGateStart3 = new System.Windows.Forms.NumericUpDown();
            this.udCoarseGateStop2 = new System.Windows.Forms.NumericUpDown();
            this.udCoarseGateStart2 = new System.Windows.Forms.NumericUpDown();
            this.cbCoarseGate3 = new System.Windows.Forms.CheckBox();
            this.cbCoarseGate2 = new System.Windows.Forms.CheckBox();
            this.udCoarseGateStop1 = new System.Windows.Forms.NumericUpDown();
            this.udCoarseGateStart1 = new System.Windows.Forms.NumericUpDown();
            this.cbCoarseGate1 = new System.Windows.Forms.CheckBox();
            this.pSyncOut = new System.Windows.Forms.Panel();
            this.gbSyncOut = new System.Windows.Forms.GroupBox();
            this.lSyncFreq = new System.Windows.Forms.Label();
            this.cbSyncOut = new System.Windows.Forms.CheckBox();
            this.rbGateClock = new System.Windows.Forms.RadioButton();
            this.rbFrameSync = new System.Windows.Forms.RadioButton();
            this.tabAdv = new System.Windows.Forms.TabControl();
            this.tabSettings = new System.Windows.Forms.TabPage();
            this.lHwIntegNorm = new System.Windows.Forms.Label();
            this.hbHwIntegNorm = new System.Windows.Forms.HScrollBar();
            this.udNcounters = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.nFramesNorm = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.hbExpTimeNorm = new System.Windows.Forms.HScrollBar();
            this.nBinnNorm = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.lExpTimeNorm = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.cbForce8bit = new System.Windows.Forms.CheckBox();
            this.hbHwIntegAdv = new System.Windows.Forms.HScrollBar();
            this.label18 = new System.Windows.Forms.Label();
            this.lHwIntegAdv = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.nFramesAdv = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.hbExpTimeAdv = new System.Windows.Forms.HScrollBar();
            this.nBinnAdv = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.lExpTimeAdv = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lRows = new System.Windows.Forms.Label();
            this.udRows = new System.Windows.Forms.NumericUpDown();
            this.cbSubarray = new System.Windows.Forms.CheckBox();
            this.comboSyncIn = new System.Windows.Forms.ComboBox();
            this.lMultisyncin = new System.Windows.Forms.Label();
            this.udMultiSyncFrames = new System.Windows.Forms.NumericUpDown();
            this.cbSignedData = new System.Windows.Forms.CheckBox();
            this.cbCounter3 = new System.Windows.Forms.CheckBox();
            this.cbHalfArray = new System.Windows.Forms.CheckBox();
            this.cbCounter2 = new System.Windows.Forms.CheckBox();
            this.cbBGSubt = new System.Windows.Forms.CheckBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.lFLIMbin = new System.Windows.Forms.Label();
            this.pbSnap = new System.Windows.Forms.ProgressBar();
            this.lFileSize = new System.Windows.Forms.Label();
            this.lReadBytes = new System.Windows.Forms.Label();
            this.lBitPixel = new System.Windows.Forms.Label();
            this.lInterFrame = new System.Windows.Forms.Label();
            this.lTotFrame = new System.Windows.Forms.Label();
            this.lTotAcq = new System.Windows.Forms.Label();
            this.lFrameRate = new System.Windows.Forms.Label();
            this.gbDisplay = new System.Windows.Forms.GroupBox();
            this.cbGraph = new System.Windows.Forms.CheckBox();
            this.cbDocked = new System.Windows.Forms.CheckBox();
            this.cbRotate = new System.Windows.Forms.CheckBox();
            this.cbFlipHoriz = new System.Windows.Forms.CheckBox();
            this.cbFlipVertical = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbResetLevel = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbEqualizer = new System.Windows.Forms.CheckBox();
            this.saveFD = new System.Windows.Forms.SaveFileDialog();
            this.pCButtons = new System.Windows.Forms.Panel();
            this.bSaveHermes = new System.Windows.Forms.Button();
            this.bClose = new System.Windows.Forms.Button();
            this.bSave = new System.Windows.Forms.Button();
            this.saveHermesD = new System.Windows.Forms.SaveFileDialog();
            this.saveContAcq = new System.Windows.Forms.SaveFileDialog();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.pDisplay = new System.Windows.Forms.Panel();
            this.bPlay = new System.Windows.Forms.CheckBox();
            this.bPlayRev = new System.Windows.Forms.CheckBox();
            this.bMinusOne = new System.Windows.Forms.Button();
            this.bPlusOne = new System.Windows.Forms.Button();
            this.bLast = new System.Windows.Forms.Button();
            this.bFirst = new System.Windows.Forms.Button();
            this.lActualFrame = new System.Windows.Forms.Label();
            this.bContinuousPlay = new System.Windows.Forms.CheckBox();
            this.hbImSlide = new System.Windows.Forms.TrackBar();
            this.bRecallSettings = new System.Windows.Forms.Button();
            this.bSaveSettings = new System.Windows.Forms.Button();
            this.bContAcq = new System.Windows.Forms.Button();
            this.bLoadBG = new System.Windows.Forms.Button();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.bSnap = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.bLive = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.pCSettings.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.gbGating.SuspendLayout();
            this.tabpGate.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLen3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udGap2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLen2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udGap1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLen1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udShift1)).BeginInit();
            this.tabPage3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMLength)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMsteps)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMstart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMshift)).BeginInit();
            this.tabPage4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart3)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart1)).BeginInit();
            this.pSyncOut.SuspendLayout();
            this.gbSyncOut.SuspendLayout();
            this.tabAdv.SuspendLayout();
            this.tabSettings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNcounters)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFramesNorm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBinnNorm)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFramesAdv)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBinnAdv)).BeginInit();
            this.groupBox5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMultiSyncFrames)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.gbDisplay.SuspendLayout();
            this.pCButtons.SuspendLayout();
            this.pDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hbImSlide)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // lDevice
            // 
            this.lDevice.AutoSize = true;
            this.lDevice.Location = new System.Drawing.Point(86, 12);
            this.lDevice.Name = "lDevice";
            this.lDevice.Size = new System.Drawing.Size(44, 13);
            this.lDevice.TabIndex = 31;
            this.lDevice.Text = "Device:";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.pCSettings);
            this.groupBox1.Location = new System.Drawing.Point(12, 267);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(548, 380);
            this.groupBox1.TabIndex = 43;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Control panel";
            // 
            // pCSettings
            // 
            this.pCSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pCSettings.Controls.Add(this.groupBox4);
            this.pCSettings.Controls.Add(this.gbGating);
            this.pCSettings.Controls.Add(this.pSyncOut);
            this.pCSettings.Controls.Add(this.tabAdv);
            this.pCSettings.Controls.Add(this.groupBox5);
            this.pCSettings.Location = new System.Drawing.Point(6, 19);
            this.pCSettings.Name = "pCSettings";
            this.pCSettings.Size = new System.Drawing.Size(534, 355);
            this.pCSettings.TabIndex = 48;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.cbEnDTC);
            this.groupBox4.Controls.Add(this.hbHoldoff);
            this.groupBox4.Controls.Add(this.lHoldoff);
            this.groupBox4.Location = new System.Drawing.Point(280, 185);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Size = new System.Drawing.Size(248, 93);
            this.groupBox4.TabIndex = 61;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Deadtime";
            // 
            // cbEnDTC
            // 
            this.cbEnDTC.AutoSize = true;
            this.cbEnDTC.Location = new System.Drawing.Point(11, 56);
            this.cbEnDTC.Name = "cbEnDTC";
            this.cbEnDTC.Size = new System.Drawing.Size(158, 17);
            this.cbEnDTC.TabIndex = 55;
            this.cbEnDTC.Text = "Enable dead-time correction";
            this.cbEnDTC.UseVisualStyleBackColor = true;
            this.cbEnDTC.CheckedChanged += new System.EventHandler(this.cbEnDTC_CheckedChanged);
            // 
            // hbHoldoff
            // 
            this.hbHoldoff.LargeChange = 1;
            this.hbHoldoff.Location = new System.Drawing.Point(11, 26);
            this.hbHoldoff.Maximum = 180;
            this.hbHoldoff.Minimum = 20;
            this.hbHoldoff.Name = "hbHoldoff";
            this.hbHoldoff.Size = new System.Drawing.Size(175, 20);
            this.hbHoldoff.TabIndex = 32;
            this.hbHoldoff.Value = 60;
            this.hbHoldoff.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hbHoldoff_Scroll);
            // 
            // lHoldoff
            // 
            this.lHoldoff.AutoSize = true;
            this.lHoldoff.Location = new System.Drawing.Point(214, 31);
            this.lHoldoff.Name = "lHoldoff";
            this.lHoldoff.Size = new System.Drawing.Size(27, 13);
            this.lHoldoff.TabIndex = 33;
            this.lHoldoff.Text = "0 ns";
            this.lHoldoff.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // gbGating
            // 
            this.gbGating.Controls.Add(this.tabpGate);
            this.gbGating.Location = new System.Drawing.Point(280, 0);
            this.gbGating.Name = "gbGating";
            this.gbGating.Size = new System.Drawing.Size(251, 179);
            this.gbGating.TabIndex = 49;
            this.gbGating.TabStop = false;
            this.gbGating.Text = "Software gating";
            // 
            // tabpGate
            // 
            this.tabpGate.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabpGate.Controls.Add(this.tabPage1);
            this.tabpGate.Controls.Add(this.tabPage3);
            this.tabpGate.Controls.Add(this.tabPage4);
            this.tabpGate.ItemSize = new System.Drawing.Size(76, 23);
            this.tabpGate.Location = new System.Drawing.Point(6, 19);
            this.tabpGate.Name = "tabpGate";
            this.tabpGate.SelectedIndex = 0;
            this.tabpGate.Size = new System.Drawing.Size(241, 157);
            this.tabpGate.TabIndex = 50;
            this.tabpGate.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabpGate_Selecting);
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lLength3);
            this.tabPage1.Controls.Add(this.udLen3);
            this.tabPage1.Controls.Add(this.lGap2);
            this.tabPage1.Controls.Add(this.udGap2);
            this.tabPage1.Controls.Add(this.lLength2);
            this.tabPage1.Controls.Add(this.udLen2);
            this.tabPage1.Controls.Add(this.lGap1);
            this.tabPage1.Controls.Add(this.udGap1);
            this.tabPage1.Controls.Add(this.cbGate3En);
            this.tabPage1.Controls.Add(this.cbGate2En);
            this.tabPage1.Controls.Add(this.lLength1);
            this.tabPage1.Controls.Add(this.udLen1);
            this.tabPage1.Controls.Add(this.lDelay1);
            this.tabPage1.Controls.Add(this.udShift1);
            this.tabPage1.Controls.Add(this.cbGate1En);
            this.tabPage1.Location = new System.Drawing.Point(4, 27);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(233, 126);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Fast Gate";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lLength3
            // 
            this.lLength3.AutoSize = true;
            this.lLength3.Location = new System.Drawing.Point(132, 110);
            this.lLength3.Name = "lLength3";
            this.lLength3.Size = new System.Drawing.Size(99, 13);
            this.lLength3.TabIndex = 59;
            this.lLength3.Text = "Width3 % = 10.0 ns";
            // 
            // udLen3
            // 
            this.udLen3.Enabled = false;
            this.udLen3.Location = new System.Drawing.Point(135, 87);
            this.udLen3.Name = "udLen3";
            this.udLen3.Size = new System.Drawing.Size(87, 20);
            this.udLen3.TabIndex = 57;
            this.udLen3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udLen3.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udLen3.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udLen3.ValueChanged += new System.EventHandler(this.udLen3_ValueChanged);
            // 
            // lGap2
            // 
            this.lGap2.AutoSize = true;
            this.lGap2.Location = new System.Drawing.Point(37, 110);
            this.lGap2.Name = "lGap2";
            this.lGap2.Size = new System.Drawing.Size(88, 13);
            this.lGap2.TabIndex = 58;
            this.lGap2.Text = "Gap2 ‰ = 0.0 ns";
            // 
            // udGap2
            // 
            this.udGap2.Enabled = false;
            this.udGap2.Location = new System.Drawing.Point(40, 87);
            this.udGap2.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.udGap2.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.udGap2.Name = "udGap2";
            this.udGap2.Size = new System.Drawing.Size(86, 20);
            this.udGap2.TabIndex = 56;
            this.udGap2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udGap2.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udGap2.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.udGap2.ValueChanged += new System.EventHandler(this.udGap2_ValueChanged);
            // 
            // lLength2
            // 
            this.lLength2.AutoSize = true;
            this.lLength2.Location = new System.Drawing.Point(132, 66);
            this.lLength2.Name = "lLength2";
            this.lLength2.Size = new System.Drawing.Size(99, 13);
            this.lLength2.TabIndex = 55;
            this.lLength2.Text = "Width2 % = 10.0 ns";
            // 
            // udLen2
            // 
            this.udLen2.Enabled = false;
            this.udLen2.Location = new System.Drawing.Point(135, 45);
            this.udLen2.Name = "udLen2";
            this.udLen2.Size = new System.Drawing.Size(87, 20);
            this.udLen2.TabIndex = 53;
            this.udLen2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udLen2.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udLen2.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udLen2.ValueChanged += new System.EventHandler(this.udLen2_ValueChanged);
            // 
            // lGap1
            // 
            this.lGap1.AutoSize = true;
            this.lGap1.Location = new System.Drawing.Point(37, 66);
            this.lGap1.Name = "lGap1";
            this.lGap1.Size = new System.Drawing.Size(88, 13);
            this.lGap1.TabIndex = 54;
            this.lGap1.Text = "Gap1 ‰ = 0.0 ns";
            // 
            // udGap1
            // 
            this.udGap1.Enabled = false;
            this.udGap1.Location = new System.Drawing.Point(40, 45);
            this.udGap1.Maximum = new decimal(new int[] {
            800,
            0,
            0,
            0});
            this.udGap1.Name = "udGap1";
            this.udGap1.Size = new System.Drawing.Size(86, 20);
            this.udGap1.TabIndex = 52;
            this.udGap1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udGap1.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udGap1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.udGap1.ValueChanged += new System.EventHandler(this.udGap1_ValueChanged);
            // 
            // cbGate3En
            // 
            this.cbGate3En.AutoSize = true;
            this.cbGate3En.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbGate3En.Location = new System.Drawing.Point(3, 89);
            this.cbGate3En.Name = "cbGate3En";
            this.cbGate3En.Size = new System.Drawing.Size(37, 31);
            this.cbGate3En.TabIndex = 51;
            this.cbGate3En.Text = "Triple";
            this.cbGate3En.UseVisualStyleBackColor = true;
            this.cbGate3En.CheckedChanged += new System.EventHandler(this.cbGate3En_CheckedChanged);
            // 
            // cbGate2En
            // 
            this.cbGate2En.AutoSize = true;
            this.cbGate2En.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbGate2En.Location = new System.Drawing.Point(5, 47);
            this.cbGate2En.Name = "cbGate2En";
            this.cbGate2En.Size = new System.Drawing.Size(33, 31);
            this.cbGate2En.TabIndex = 50;
            this.cbGate2En.Text = "Dual";
            this.cbGate2En.UseVisualStyleBackColor = true;
            this.cbGate2En.CheckedChanged += new System.EventHandler(this.cbGate2En_CheckedChanged);
            // 
            // lLength1
            // 
            this.lLength1.AutoSize = true;
            this.lLength1.Location = new System.Drawing.Point(132, 24);
            this.lLength1.Name = "lLength1";
            this.lLength1.Size = new System.Drawing.Size(93, 13);
            this.lLength1.TabIndex = 49;
            this.lLength1.Text = "Width % = 10.0 ns";
            // 
            // udLen1
            // 
            this.udLen1.Enabled = false;
            this.udLen1.Location = new System.Drawing.Point(135, 3);
            this.udLen1.Name = "udLen1";
            this.udLen1.Size = new System.Drawing.Size(87, 20);
            this.udLen1.TabIndex = 44;
            this.udLen1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udLen1.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udLen1.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.udLen1.ValueChanged += new System.EventHandler(this.udLen_ValueChanged);
            // 
            // lDelay1
            // 
            this.lDelay1.AutoSize = true;
            this.lDelay1.Location = new System.Drawing.Point(37, 24);
            this.lDelay1.Name = "lDelay1";
            this.lDelay1.Size = new System.Drawing.Size(89, 13);
            this.lDelay1.TabIndex = 48;
            this.lDelay1.Text = "Delay ‰ = 0.0 ns";
            // 
            // udShift1
            // 
            this.udShift1.Enabled = false;
            this.udShift1.Location = new System.Drawing.Point(40, 3);
            this.udShift1.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.udShift1.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            -2147483648});
            this.udShift1.Name = "udShift1";
            this.udShift1.Size = new System.Drawing.Size(86, 20);
            this.udShift1.TabIndex = 42;
            this.udShift1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udShift1.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udShift1.ValueChanged += new System.EventHandler(this.udShift_ValueChanged);
            // 
            // cbGate1En
            // 
            this.cbGate1En.AutoSize = true;
            this.cbGate1En.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbGate1En.Location = new System.Drawing.Point(1, 5);
            this.cbGate1En.Name = "cbGate1En";
            this.cbGate1En.Size = new System.Drawing.Size(40, 31);
            this.cbGate1En.TabIndex = 46;
            this.cbGate1En.Text = "Single";
            this.cbGate1En.UseVisualStyleBackColor = true;
            this.cbGate1En.CheckedChanged += new System.EventHandler(this.cbGateEn_CheckedChanged);
            // 
            // tabPage3
            // 
            this.tabPage3.BackColor = System.Drawing.SystemColors.Control;
            this.tabPage3.Controls.Add(this.lFLIMLength);
            this.tabPage3.Controls.Add(this.nFLIMLength);
            this.tabPage3.Controls.Add(this.cbFLIM);
            this.tabPage3.Controls.Add(this.label8);
            this.tabPage3.Controls.Add(this.nFLIMsteps);
            this.tabPage3.Controls.Add(this.label6);
            this.tabPage3.Controls.Add(this.nFLIMstart);
            this.tabPage3.Controls.Add(this.label5);
            this.tabPage3.Controls.Add(this.nFLIMshift);
            this.tabPage3.Location = new System.Drawing.Point(4, 27);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage3.Size = new System.Drawing.Size(233, 126);
            this.tabPage3.TabIndex = 1;
            this.tabPage3.Text = "FLIM mode";
            // 
            // lFLIMLength
            // 
            this.lFLIMLength.AutoSize = true;
            this.lFLIMLength.Location = new System.Drawing.Point(84, 30);
            this.lFLIMLength.Name = "lFLIMLength";
            this.lFLIMLength.Size = new System.Drawing.Size(126, 13);
            this.lFLIMLength.TabIndex = 71;
            this.lFLIMLength.Text = "% FLIM gate width = 0 ns";
            // 
            // nFLIMLength
            // 
            this.nFLIMLength.Enabled = false;
            this.nFLIMLength.Location = new System.Drawing.Point(23, 28);
            this.nFLIMLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nFLIMLength.Name = "nFLIMLength";
            this.nFLIMLength.Size = new System.Drawing.Size(55, 20);
            this.nFLIMLength.TabIndex = 70;
            this.nFLIMLength.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFLIMLength.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFLIMLength.Value = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.nFLIMLength.ValueChanged += new System.EventHandler(this.nFLIMLength_ValueChanged);
            // 
            // cbFLIM
            // 
            this.cbFLIM.AutoSize = true;
            this.cbFLIM.Location = new System.Drawing.Point(6, 6);
            this.cbFLIM.Name = "cbFLIM";
            this.cbFLIM.Size = new System.Drawing.Size(115, 17);
            this.cbFLIM.TabIndex = 64;
            this.cbFLIM.Text = "Enable FLIM mode";
            this.cbFLIM.UseVisualStyleBackColor = true;
            this.cbFLIM.CheckedChanged += new System.EventHandler(this.cbFLIM_CheckedChanged);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(85, 93);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(143, 13);
            this.label8.TabIndex = 69;
            this.label8.Text = "FLIM start postion (+/-500‰)";
            // 
            // nFLIMsteps
            // 
            this.nFLIMsteps.Enabled = false;
            this.nFLIMsteps.Location = new System.Drawing.Point(23, 49);
            this.nFLIMsteps.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nFLIMsteps.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nFLIMsteps.Name = "nFLIMsteps";
            this.nFLIMsteps.Size = new System.Drawing.Size(55, 20);
            this.nFLIMsteps.TabIndex = 65;
            this.nFLIMsteps.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFLIMsteps.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFLIMsteps.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nFLIMsteps.ValueChanged += new System.EventHandler(this.nFLIMsteps_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(85, 72);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(111, 13);
            this.label6.TabIndex = 68;
            this.label6.Text = " ‰ FLIM shift per step";
            // 
            // nFLIMstart
            // 
            this.nFLIMstart.Enabled = false;
            this.nFLIMstart.Location = new System.Drawing.Point(23, 91);
            this.nFLIMstart.Maximum = new decimal(new int[] {
            500,
            0,
            0,
            0});
            this.nFLIMstart.Minimum = new decimal(new int[] {
            500,
            0,
            0,
            -2147483648});
            this.nFLIMstart.Name = "nFLIMstart";
            this.nFLIMstart.Size = new System.Drawing.Size(55, 20);
            this.nFLIMstart.TabIndex = 66;
            this.nFLIMstart.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFLIMstart.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFLIMstart.ValueChanged += new System.EventHandler(this.nFLIMstart_ValueChanged);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(85, 51);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(59, 13);
            this.label5.TabIndex = 59;
            this.label5.Text = "FLIM steps";
            // 
            // nFLIMshift
            // 
            this.nFLIMshift.Enabled = false;
            this.nFLIMshift.Location = new System.Drawing.Point(23, 70);
            this.nFLIMshift.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nFLIMshift.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nFLIMshift.Name = "nFLIMshift";
            this.nFLIMshift.Size = new System.Drawing.Size(55, 20);
            this.nFLIMshift.TabIndex = 67;
            this.nFLIMshift.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFLIMshift.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFLIMshift.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.nFLIMshift.ValueChanged += new System.EventHandler(this.nFLIMshift_ValueChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.lCoarseStop3);
            this.tabPage4.Controls.Add(this.lCoarseStart3);
            this.tabPage4.Controls.Add(this.lCoarseStop2);
            this.tabPage4.Controls.Add(this.lCoarseStart2);
            this.tabPage4.Controls.Add(this.lCoarseStop1);
            this.tabPage4.Controls.Add(this.lCoarseStart1);
            this.tabPage4.Controls.Add(this.udCoarseGateStop3);
            this.tabPage4.Controls.Add(this.udCoarseGateStart3);
            this.tabPage4.Controls.Add(this.udCoarseGateStop2);
            this.tabPage4.Controls.Add(this.udCoarseGateStart2);
            this.tabPage4.Controls.Add(this.cbCoarseGate3);
            this.tabPage4.Controls.Add(this.cbCoarseGate2);
            this.tabPage4.Controls.Add(this.udCoarseGateStop1);
            this.tabPage4.Controls.Add(this.udCoarseGateStart1);
            this.tabPage4.Controls.Add(this.cbCoarseGate1);
            this.tabPage4.Location = new System.Drawing.Point(4, 27);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Size = new System.Drawing.Size(233, 126);
            this.tabPage4.TabIndex = 2;
            this.tabPage4.Text = "Coarse Gate";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // lCoarseStop3
            // 
            this.lCoarseStop3.AutoSize = true;
            this.lCoarseStop3.Location = new System.Drawing.Point(137, 110);
            this.lCoarseStop3.Name = "lCoarseStop3";
            this.lCoarseStop3.Size = new System.Drawing.Size(88, 13);
            this.lCoarseStop3.TabIndex = 72;
            this.lCoarseStop3.Text = "Stop3 = 10.35 us";
            // 
            // lCoarseStart3
            // 
            this.lCoarseStart3.AutoSize = true;
            this.lCoarseStart3.Location = new System.Drawing.Point(42, 110);
            this.lCoarseStart3.Name = "lCoarseStart3";
            this.lCoarseStart3.Size = new System.Drawing.Size(76, 13);
            this.lCoarseStart3.TabIndex = 71;
            this.lCoarseStart3.Text = "Start3 = 0.0 ns";
            // 
            // lCoarseStop2
            // 
            this.lCoarseStop2.AutoSize = true;
            this.lCoarseStop2.Location = new System.Drawing.Point(137, 66);
            this.lCoarseStop2.Name = "lCoarseStop2";
            this.lCoarseStop2.Size = new System.Drawing.Size(88, 13);
            this.lCoarseStop2.TabIndex = 70;
            this.lCoarseStop2.Text = "Stop2 = 10.35 us";
            // 
            // lCoarseStart2
            // 
            this.lCoarseStart2.AutoSize = true;
            this.lCoarseStart2.Location = new System.Drawing.Point(42, 66);
            this.lCoarseStart2.Name = "lCoarseStart2";
            this.lCoarseStart2.Size = new System.Drawing.Size(76, 13);
            this.lCoarseStart2.TabIndex = 69;
            this.lCoarseStart2.Text = "Start2 = 0.0 ns";
            // 
            // lCoarseStop1
            // 
            this.lCoarseStop1.AutoSize = true;
            this.lCoarseStop1.Location = new System.Drawing.Point(137, 24);
            this.lCoarseStop1.Name = "lCoarseStop1";
            this.lCoarseStop1.Size = new System.Drawing.Size(88, 13);
            this.lCoarseStop1.TabIndex = 68;
            this.lCoarseStop1.Text = "Stop1 = 10.35 us";
            // 
            // lCoarseStart1
            // 
            this.lCoarseStart1.AutoSize = true;
            this.lCoarseStart1.Location = new System.Drawing.Point(42, 24);
            this.lCoarseStart1.Name = "lCoarseStart1";
            this.lCoarseStart1.Size = new System.Drawing.Size(76, 13);
            this.lCoarseStart1.TabIndex = 67;
            this.lCoarseStart1.Text = "Start1 = 0.0 ns";
            // 
            // udCoarseGateStop3
            // 
            this.udCoarseGateStop3.Enabled = false;
            this.udCoarseGateStop3.Location = new System.Drawing.Point(135, 87);
            this.udCoarseGateStop3.Maximum = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop3.Name = "udCoarseGateStop3";
            this.udCoarseGateStop3.Size = new System.Drawing.Size(87, 20);
            this.udCoarseGateStop3.TabIndex = 66;
            this.udCoarseGateStop3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStop3.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStop3.Value = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop3.ValueChanged += new System.EventHandler(this.udCoarseGateStop3_ValueChanged);
            // 
            // udCoarseGateStart3
            // 
            this.udCoarseGateStart3.Enabled = false;
            this.udCoarseGateStart3.Location = new System.Drawing.Point(40, 87);
            this.udCoarseGateStart3.Maximum = new decimal(new int[] {
            1034,
            0,
            0,
            0});
            this.udCoarseGateStart3.Name = "udCoarseGateStart3";
            this.udCoarseGateStart3.Size = new System.Drawing.Size(86, 20);
            this.udCoarseGateStart3.TabIndex = 65;
            this.udCoarseGateStart3.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStart3.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStart3.ValueChanged += new System.EventHandler(this.udCoarseGateStart3_ValueChanged);
            // 
            // udCoarseGateStop2
            // 
            this.udCoarseGateStop2.Enabled = false;
            this.udCoarseGateStop2.Location = new System.Drawing.Point(135, 45);
            this.udCoarseGateStop2.Maximum = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop2.Name = "udCoarseGateStop2";
            this.udCoarseGateStop2.Size = new System.Drawing.Size(87, 20);
            this.udCoarseGateStop2.TabIndex = 64;
            this.udCoarseGateStop2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStop2.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStop2.Value = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop2.ValueChanged += new System.EventHandler(this.udCoarseGateStop2_ValueChanged);
            // 
            // udCoarseGateStart2
            // 
            this.udCoarseGateStart2.Enabled = false;
            this.udCoarseGateStart2.Location = new System.Drawing.Point(40, 45);
            this.udCoarseGateStart2.Maximum = new decimal(new int[] {
            1034,
            0,
            0,
            0});
            this.udCoarseGateStart2.Name = "udCoarseGateStart2";
            this.udCoarseGateStart2.Size = new System.Drawing.Size(86, 20);
            this.udCoarseGateStart2.TabIndex = 63;
            this.udCoarseGateStart2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStart2.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStart2.ValueChanged += new System.EventHandler(this.udCoarseGateStart2_ValueChanged);
            // 
            // cbCoarseGate3
            // 
            this.cbCoarseGate3.AutoSize = true;
            this.cbCoarseGate3.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbCoarseGate3.Enabled = false;
            this.cbCoarseGate3.Location = new System.Drawing.Point(1, 89);
            this.cbCoarseGate3.Name = "cbCoarseGate3";
            this.cbCoarseGate3.Size = new System.Drawing.Size(40, 31);
            this.cbCoarseGate3.TabIndex = 62;
            this.cbCoarseGate3.Text = "Gate3";
            this.cbCoarseGate3.UseVisualStyleBackColor = true;
            this.cbCoarseGate3.CheckedChanged += new System.EventHandler(this.cbCoarseGate3_CheckedChanged);
            // 
            // cbCoarseGate2
            // 
            this.cbCoarseGate2.AutoSize = true;
            this.cbCoarseGate2.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbCoarseGate2.Enabled = false;
            this.cbCoarseGate2.Location = new System.Drawing.Point(1, 47);
            this.cbCoarseGate2.Name = "cbCoarseGate2";
            this.cbCoarseGate2.Size = new System.Drawing.Size(40, 31);
            this.cbCoarseGate2.TabIndex = 61;
            this.cbCoarseGate2.Text = "Gate2";
            this.cbCoarseGate2.UseVisualStyleBackColor = true;
            this.cbCoarseGate2.CheckedChanged += new System.EventHandler(this.cbCoarseGate2_CheckedChanged);
            // 
            // udCoarseGateStop1
            // 
            this.udCoarseGateStop1.Enabled = false;
            this.udCoarseGateStop1.Location = new System.Drawing.Point(135, 3);
            this.udCoarseGateStop1.Maximum = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop1.Name = "udCoarseGateStop1";
            this.udCoarseGateStop1.Size = new System.Drawing.Size(87, 20);
            this.udCoarseGateStop1.TabIndex = 59;
            this.udCoarseGateStop1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStop1.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStop1.Value = new decimal(new int[] {
            1035,
            0,
            0,
            0});
            this.udCoarseGateStop1.ValueChanged += new System.EventHandler(this.udCoarseGateStop1_ValueChanged);
            // 
            // udCoarseGateStart1
            // 
            this.udCoarseGateStart1.Enabled = false;
            this.udCoarseGateStart1.Location = new System.Drawing.Point(40, 3);
            this.udCoarseGateStart1.Maximum = new decimal(new int[] {
            1034,
            0,
            0,
            0});
            this.udCoarseGateStart1.Name = "udCoarseGateStart1";
            this.udCoarseGateStart1.Size = new System.Drawing.Size(86, 20);
            this.udCoarseGateStart1.TabIndex = 58;
            this.udCoarseGateStart1.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udCoarseGateStart1.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.udCoarseGateStart1.ValueChanged += new System.EventHandler(this.udCoarseGateStart1_ValueChanged);
            // 
            // cbCoarseGate1
            // 
            this.cbCoarseGate1.AutoSize = true;
            this.cbCoarseGate1.CheckAlign = System.Drawing.ContentAlignment.TopCenter;
            this.cbCoarseGate1.Location = new System.Drawing.Point(1, 5);
            this.cbCoarseGate1.Name = "cbCoarseGate1";
            this.cbCoarseGate1.Size = new System.Drawing.Size(40, 31);
            this.cbCoarseGate1.TabIndex = 60;
            this.cbCoarseGate1.Text = "Gate1";
            this.cbCoarseGate1.UseVisualStyleBackColor = true;
            this.cbCoarseGate1.CheckedChanged += new System.EventHandler(this.cbCoarseGate1_CheckedChanged);
            // 
            // pSyncOut
            // 
            this.pSyncOut.AutoSize = true;
            this.pSyncOut.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pSyncOut.Controls.Add(this.gbSyncOut);
            this.pSyncOut.Location = new System.Drawing.Point(269, 284);
            this.pSyncOut.Name = "pSyncOut";
            this.pSyncOut.Size = new System.Drawing.Size(262, 71);
            this.pSyncOut.TabIndex = 49;
            // 
            // gbSyncOut
            // 
            this.gbSyncOut.Controls.Add(this.lSyncFreq);
            this.gbSyncOut.Controls.Add(this.cbSyncOut);
            this.gbSyncOut.Controls.Add(this.rbGateClock);
            this.gbSyncOut.Controls.Add(this.rbFrameSync);
            this.gbSyncOut.Location = new System.Drawing.Point(11, 3);
            this.gbSyncOut.Name = "gbSyncOut";
            this.gbSyncOut.Size = new System.Drawing.Size(248, 65);
            this.gbSyncOut.TabIndex = 42;
            this.gbSyncOut.TabStop = false;
            this.gbSyncOut.Text = "Synchronization output";
            // 
            // lSyncFreq
            // 
            this.lSyncFreq.AutoSize = true;
            this.lSyncFreq.Location = new System.Drawing.Point(27, 43);
            this.lSyncFreq.Name = "lSyncFreq";
            this.lSyncFreq.Size = new System.Drawing.Size(71, 13);
            this.lSyncFreq.TabIndex = 44;
            this.lSyncFreq.Text = "Freq: 50 MHz";
            this.lSyncFreq.Visible = false;
            // 
            // cbSyncOut
            // 
            this.cbSyncOut.AutoSize = true;
            this.cbSyncOut.Location = new System.Drawing.Point(11, 18);
            this.cbSyncOut.Name = "cbSyncOut";
            this.cbSyncOut.Size = new System.Drawing.Size(105, 17);
            this.cbSyncOut.TabIndex = 43;
            this.cbSyncOut.Text = "Enable sync. out";
            this.cbSyncOut.UseVisualStyleBackColor = true;
            this.cbSyncOut.CheckedChanged += new System.EventHandler(this.cbSyncOut_CheckedChanged);
            // 
            // rbGateClock
            // 
            this.rbGateClock.AutoSize = true;
            this.rbGateClock.Enabled = false;
            this.rbGateClock.Location = new System.Drawing.Point(144, 19);
            this.rbGateClock.Name = "rbGateClock";
            this.rbGateClock.Size = new System.Drawing.Size(74, 17);
            this.rbGateClock.TabIndex = 1;
            this.rbGateClock.Text = "Ref. clock";
            this.rbGateClock.UseVisualStyleBackColor = true;
            // 
            // rbFrameSync
            // 
            this.rbFrameSync.AutoSize = true;
            this.rbFrameSync.Checked = true;
            this.rbFrameSync.Enabled = false;
            this.rbFrameSync.Location = new System.Drawing.Point(144, 39);
            this.rbFrameSync.Name = "rbFrameSync";
            this.rbFrameSync.Size = new System.Drawing.Size(71, 17);
            this.rbFrameSync.TabIndex = 0;
            this.rbFrameSync.TabStop = true;
            this.rbFrameSync.Text = "HIT sync.";
            this.rbFrameSync.UseVisualStyleBackColor = true;
            this.rbFrameSync.CheckedChanged += new System.EventHandler(this.rbFrameSync_CheckedChanged);
            // 
            // tabAdv
            // 
            this.tabAdv.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabAdv.Controls.Add(this.tabSettings);
            this.tabAdv.Controls.Add(this.tabPage2);
            this.tabAdv.Location = new System.Drawing.Point(13, 22);
            this.tabAdv.Name = "tabAdv";
            this.tabAdv.SelectedIndex = 0;
            this.tabAdv.Size = new System.Drawing.Size(249, 182);
            this.tabAdv.TabIndex = 54;
            this.tabAdv.SelectedIndexChanged += new System.EventHandler(this.tabAdv_SelectedIndexChanged);
            // 
            // tabSettings
            // 
            this.tabSettings.Controls.Add(this.lHwIntegNorm);
            this.tabSettings.Controls.Add(this.hbHwIntegNorm);
            this.tabSettings.Controls.Add(this.udNcounters);
            this.tabSettings.Controls.Add(this.label17);
            this.tabSettings.Controls.Add(this.label16);
            this.tabSettings.Controls.Add(this.nFramesNorm);
            this.tabSettings.Controls.Add(this.label15);
            this.tabSettings.Controls.Add(this.hbExpTimeNorm);
            this.tabSettings.Controls.Add(this.nBinnNorm);
            this.tabSettings.Controls.Add(this.label13);
            this.tabSettings.Controls.Add(this.lExpTimeNorm);
            this.tabSettings.Location = new System.Drawing.Point(4, 25);
            this.tabSettings.Name = "tabSettings";
            this.tabSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tabSettings.Size = new System.Drawing.Size(241, 153);
            this.tabSettings.TabIndex = 0;
            this.tabSettings.Text = "Normal mode";
            // 
            // lHwIntegNorm
            // 
            this.lHwIntegNorm.AutoSize = true;
            this.lHwIntegNorm.Location = new System.Drawing.Point(116, 65);
            this.lHwIntegNorm.Name = "lHwIntegNorm";
            this.lHwIntegNorm.Size = new System.Drawing.Size(37, 13);
            this.lHwIntegNorm.TabIndex = 58;
            this.lHwIntegNorm.Text = "10000";
            // 
            // hbHwIntegNorm
            // 
            this.hbHwIntegNorm.Enabled = false;
            this.hbHwIntegNorm.LargeChange = 100;
            this.hbHwIntegNorm.Location = new System.Drawing.Point(119, 41);
            this.hbHwIntegNorm.Maximum = 10000;
            this.hbHwIntegNorm.Minimum = 10;
            this.hbHwIntegNorm.Name = "hbHwIntegNorm";
            this.hbHwIntegNorm.Size = new System.Drawing.Size(100, 20);
            this.hbHwIntegNorm.TabIndex = 56;
            this.hbHwIntegNorm.Value = 10000;
            // 
            // udNcounters
            // 
            this.udNcounters.Location = new System.Drawing.Point(189, 126);
            this.udNcounters.Maximum = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.udNcounters.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNcounters.Name = "udNcounters";
            this.udNcounters.Size = new System.Drawing.Size(51, 20);
            this.udNcounters.TabIndex = 1;
            this.udNcounters.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udNcounters.Visible = false;
            this.udNcounters.ValueChanged += new System.EventHandler(this.udNcounters_ValueChanged);
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(116, 20);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(105, 13);
            this.label17.TabIndex = 57;
            this.label17.Text = "Hardware integration";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(105, 83);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(122, 13);
            this.label16.TabIndex = 51;
            this.label16.Text = "Number of frames (snap)";
            // 
            // nFramesNorm
            // 
            this.nFramesNorm.Location = new System.Drawing.Point(108, 104);
            this.nFramesNorm.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.nFramesNorm.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nFramesNorm.Name = "nFramesNorm";
            this.nFramesNorm.Size = new System.Drawing.Size(119, 20);
            this.nFramesNorm.TabIndex = 50;
            this.nFramesNorm.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFramesNorm.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFramesNorm.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nFramesNorm.ValueChanged += new System.EventHandler(this.nFramesNorm_ValueChanged);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(9, 83);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(90, 13);
            this.label15.TabIndex = 49;
            this.label15.Text = "Hardware binning";
            // 
            // hbExpTimeNorm
            // 
            this.hbExpTimeNorm.LargeChange = 100;
            this.hbExpTimeNorm.Location = new System.Drawing.Point(9, 41);
            this.hbExpTimeNorm.Maximum = 10000;
            this.hbExpTimeNorm.Minimum = 10;
            this.hbExpTimeNorm.Name = "hbExpTimeNorm";
            this.hbExpTimeNorm.Size = new System.Drawing.Size(101, 20);
            this.hbExpTimeNorm.SmallChange = 10;
            this.hbExpTimeNorm.TabIndex = 34;
            this.hbExpTimeNorm.Value = 10000;
            this.hbExpTimeNorm.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hbExpTimeNorm_Scroll);
            this.hbExpTimeNorm.ValueChanged += new System.EventHandler(this.hbExpTimeNorm_ValueChanged);
            // 
            // nBinnNorm
            // 
            this.nBinnNorm.Enabled = false;
            this.nBinnNorm.Location = new System.Drawing.Point(7, 104);
            this.nBinnNorm.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.nBinnNorm.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nBinnNorm.Name = "nBinnNorm";
            this.nBinnNorm.Size = new System.Drawing.Size(88, 20);
            this.nBinnNorm.TabIndex = 48;
            this.nBinnNorm.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nBinnNorm.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nBinnNorm.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 20);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(104, 13);
            this.label13.TabIndex = 35;
            this.label13.Text = "Frame exposure time";
            // 
            // lExpTimeNorm
            // 
            this.lExpTimeNorm.AutoSize = true;
            this.lExpTimeNorm.Location = new System.Drawing.Point(6, 63);
            this.lExpTimeNorm.Name = "lExpTimeNorm";
            this.lExpTimeNorm.Size = new System.Drawing.Size(37, 13);
            this.lExpTimeNorm.TabIndex = 36;
            this.lExpTimeNorm.Text = "10000";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.cbForce8bit);
            this.tabPage2.Controls.Add(this.hbHwIntegAdv);
            this.tabPage2.Controls.Add(this.label18);
            this.tabPage2.Controls.Add(this.lHwIntegAdv);
            this.tabPage2.Controls.Add(this.label9);
            this.tabPage2.Controls.Add(this.nFramesAdv);
            this.tabPage2.Controls.Add(this.label11);
            this.tabPage2.Controls.Add(this.hbExpTimeAdv);
            this.tabPage2.Controls.Add(this.nBinnAdv);
            this.tabPage2.Controls.Add(this.label14);
            this.tabPage2.Controls.Add(this.lExpTimeAdv);
            this.tabPage2.Controls.Add(this.label21);
            this.tabPage2.Location = new System.Drawing.Point(4, 25);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(241, 153);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Advanced mode";
            // 
            // cbForce8bit
            // 
            this.cbForce8bit.AutoSize = true;
            this.cbForce8bit.Location = new System.Drawing.Point(7, 132);
            this.cbForce8bit.Name = "cbForce8bit";
            this.cbForce8bit.Size = new System.Drawing.Size(105, 17);
            this.cbForce8bit.TabIndex = 80;
            this.cbForce8bit.Text = "Force 8 bit mode";
            this.cbForce8bit.UseVisualStyleBackColor = true;
            this.cbForce8bit.CheckedChanged += new System.EventHandler(this.cbForce8bit_CheckedChanged);
            // 
            // hbHwIntegAdv
            // 
            this.hbHwIntegAdv.LargeChange = 100;
            this.hbHwIntegAdv.Location = new System.Drawing.Point(119, 41);
            this.hbHwIntegAdv.Maximum = 10000;
            this.hbHwIntegAdv.Minimum = 10;
            this.hbHwIntegAdv.Name = "hbHwIntegAdv";
            this.hbHwIntegAdv.Size = new System.Drawing.Size(100, 20);
            this.hbHwIntegAdv.SmallChange = 10;
            this.hbHwIntegAdv.TabIndex = 77;
            this.hbHwIntegAdv.Value = 10000;
            this.hbHwIntegAdv.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hbHwIntegAdv_Scroll);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(116, 20);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(105, 13);
            this.label18.TabIndex = 78;
            this.label18.Text = "Hardware integration";
            // 
            // lHwIntegAdv
            // 
            this.lHwIntegAdv.AutoSize = true;
            this.lHwIntegAdv.Location = new System.Drawing.Point(116, 65);
            this.lHwIntegAdv.Name = "lHwIntegAdv";
            this.lHwIntegAdv.Size = new System.Drawing.Size(37, 13);
            this.lHwIntegAdv.TabIndex = 79;
            this.lHwIntegAdv.Text = "10000";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(105, 83);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(122, 13);
            this.label9.TabIndex = 76;
            this.label9.Text = "Number of frames (snap)";
            // 
            // nFramesAdv
            // 
            this.nFramesAdv.Location = new System.Drawing.Point(108, 104);
            this.nFramesAdv.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.nFramesAdv.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nFramesAdv.Name = "nFramesAdv";
            this.nFramesAdv.Size = new System.Drawing.Size(119, 20);
            this.nFramesAdv.TabIndex = 75;
            this.nFramesAdv.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nFramesAdv.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nFramesAdv.Value = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.nFramesAdv.ValueChanged += new System.EventHandler(this.nFramesAdv_ValueChanged);
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(9, 83);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(90, 13);
            this.label11.TabIndex = 74;
            this.label11.Text = "Hardware binning";
            // 
            // hbExpTimeAdv
            // 
            this.hbExpTimeAdv.Enabled = false;
            this.hbExpTimeAdv.LargeChange = 100;
            this.hbExpTimeAdv.Location = new System.Drawing.Point(9, 41);
            this.hbExpTimeAdv.Maximum = 10000;
            this.hbExpTimeAdv.Minimum = 10;
            this.hbExpTimeAdv.Name = "hbExpTimeAdv";
            this.hbExpTimeAdv.Size = new System.Drawing.Size(101, 20);
            this.hbExpTimeAdv.SmallChange = 10;
            this.hbExpTimeAdv.TabIndex = 70;
            this.hbExpTimeAdv.Value = 10000;
            // 
            // nBinnAdv
            // 
            this.nBinnAdv.Location = new System.Drawing.Point(7, 104);
            this.nBinnAdv.Maximum = new decimal(new int[] {
            65534,
            0,
            0,
            0});
            this.nBinnAdv.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nBinnAdv.Name = "nBinnAdv";
            this.nBinnAdv.Size = new System.Drawing.Size(88, 20);
            this.nBinnAdv.TabIndex = 73;
            this.nBinnAdv.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.nBinnAdv.UpDownAlign = System.Windows.Forms.LeftRightAlignment.Left;
            this.nBinnAdv.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nBinnAdv.ValueChanged += new System.EventHandler(this.nBinnAdv_ValueChanged);
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(6, 20);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(104, 13);
            this.label14.TabIndex = 71;
            this.label14.Text = "Frame exposure time";
            // 
            // lExpTimeAdv
            // 
            this.lExpTimeAdv.AutoSize = true;
            this.lExpTimeAdv.Location = new System.Drawing.Point(6, 63);
            this.lExpTimeAdv.Name = "lExpTimeAdv";
            this.lExpTimeAdv.Size = new System.Drawing.Size(37, 13);
            this.lExpTimeAdv.TabIndex = 72;
            this.lExpTimeAdv.Text = "10000";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold);
            this.label21.Location = new System.Drawing.Point(3, 4);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(223, 13);
            this.label21.TabIndex = 69;
            this.label21.Text = "WARNING Possible counter overflows";
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lRows);
            this.groupBox5.Controls.Add(this.udRows);
            this.groupBox5.Controls.Add(this.cbSubarray);
            this.groupBox5.Controls.Add(this.comboSyncIn);
            this.groupBox5.Controls.Add(this.lMultisyncin);
            this.groupBox5.Controls.Add(this.udMultiSyncFrames);
            this.groupBox5.Controls.Add(this.cbSignedData);
            this.groupBox5.Controls.Add(this.cbCounter3);
            this.groupBox5.Controls.Add(this.cbHalfArray);
            this.groupBox5.Controls.Add(this.cbCounter2);
            this.groupBox5.Controls.Add(this.cbBGSubt);
            this.groupBox5.Location = new System.Drawing.Point(8, 0);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Size = new System.Drawing.Size(255, 352);
            this.groupBox5.TabIndex = 62;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Exposure parameters";
            // 
            // lRows
            // 
            this.lRows.AutoSize = true;
            this.lRows.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lRows.Location = new System.Drawing.Point(208, 275);
            this.lRows.Name = "lRows";
            this.lRows.Size = new System.Drawing.Size(29, 13);
            this.lRows.TabIndex = 64;
            this.lRows.Text = "rows";
            // 
            // udRows
            // 
            this.udRows.Enabled = false;
            this.udRows.Location = new System.Drawing.Point(134, 272);
            this.udRows.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.udRows.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRows.Name = "udRows";
            this.udRows.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.udRows.Size = new System.Drawing.Size(67, 20);
            this.udRows.TabIndex = 72;
            this.udRows.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udRows.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.udRows.ValueChanged += new System.EventHandler(this.udRows_ValueChanged);
            // 
            // cbSubarray
            // 
            this.cbSubarray.AutoSize = true;
            this.cbSubarray.Location = new System.Drawing.Point(16, 275);
            this.cbSubarray.Name = "cbSubarray";
            this.cbSubarray.Size = new System.Drawing.Size(105, 17);
            this.cbSubarray.TabIndex = 71;
            this.cbSubarray.Text = "Acquire subarray";
            this.cbSubarray.UseVisualStyleBackColor = true;
            this.cbSubarray.CheckedChanged += new System.EventHandler(this.cbSubarray_CheckedChanged);
            // 
            // comboSyncIn
            // 
            this.comboSyncIn.DisplayMember = "0";
            this.comboSyncIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboSyncIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.comboSyncIn.FormattingEnabled = true;
            this.comboSyncIn.Items.AddRange(new object[] {
            "No External Trigger",
            "Single External Trigger",
            "Multiple External Trigger"});
            this.comboSyncIn.Location = new System.Drawing.Point(12, 299);
            this.comboSyncIn.Name = "comboSyncIn";
            this.comboSyncIn.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.comboSyncIn.Size = new System.Drawing.Size(169, 21);
            this.comboSyncIn.TabIndex = 70;
            this.comboSyncIn.SelectedIndexChanged += new System.EventHandler(this.comboSyncIn_SelectedIndexChanged);
            // 
            // lMultisyncin
            // 
            this.lMultisyncin.AutoSize = true;
            this.lMultisyncin.Location = new System.Drawing.Point(13, 328);
            this.lMultisyncin.Name = "lMultisyncin";
            this.lMultisyncin.Size = new System.Drawing.Size(91, 13);
            this.lMultisyncin.TabIndex = 69;
            this.lMultisyncin.Text = "Frames per trigger";
            // 
            // udMultiSyncFrames
            // 
            this.udMultiSyncFrames.Location = new System.Drawing.Point(114, 326);
            this.udMultiSyncFrames.Name = "udMultiSyncFrames";
            this.udMultiSyncFrames.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.udMultiSyncFrames.Size = new System.Drawing.Size(67, 20);
            this.udMultiSyncFrames.TabIndex = 67;
            this.udMultiSyncFrames.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.udMultiSyncFrames.ValueChanged += new System.EventHandler(this.udMultiSyncFrames_ValueChanged);
            // 
            // cbSignedData
            // 
            this.cbSignedData.AutoSize = true;
            this.cbSignedData.Enabled = false;
            this.cbSignedData.Location = new System.Drawing.Point(16, 228);
            this.cbSignedData.Name = "cbSignedData";
            this.cbSignedData.Size = new System.Drawing.Size(83, 17);
            this.cbSignedData.TabIndex = 66;
            this.cbSignedData.Text = "Signed data";
            this.cbSignedData.UseVisualStyleBackColor = true;
            this.cbSignedData.CheckedChanged += new System.EventHandler(this.cbSignedData_CheckedChanged);
            // 
            // cbCounter3
            // 
            this.cbCounter3.AutoSize = true;
            this.cbCounter3.Enabled = false;
            this.cbCounter3.Location = new System.Drawing.Point(134, 204);
            this.cbCounter3.Name = "cbCounter3";
            this.cbCounter3.Size = new System.Drawing.Size(108, 17);
            this.cbCounter3.TabIndex = 65;
            this.cbCounter3.Text = "Enable Counter 3";
            this.cbCounter3.UseVisualStyleBackColor = true;
            this.cbCounter3.CheckedChanged += new System.EventHandler(this.cbCounter3_CheckedChanged);
            // 
            // cbHalfArray
            // 
            this.cbHalfArray.AutoSize = true;
            this.cbHalfArray.Location = new System.Drawing.Point(134, 228);
            this.cbHalfArray.Name = "cbHalfArray";
            this.cbHalfArray.Size = new System.Drawing.Size(108, 17);
            this.cbHalfArray.TabIndex = 63;
            this.cbHalfArray.Text = "Acquire half array";
            this.cbHalfArray.UseVisualStyleBackColor = true;
            this.cbHalfArray.CheckedChanged += new System.EventHandler(this.cbHalfArray_CheckedChanged);
            // 
            // cbCounter2
            // 
            this.cbCounter2.AutoSize = true;
            this.cbCounter2.Location = new System.Drawing.Point(16, 204);
            this.cbCounter2.Name = "cbCounter2";
            this.cbCounter2.Size = new System.Drawing.Size(111, 17);
            this.cbCounter2.TabIndex = 64;
            this.cbCounter2.Text = "Enable Counter  2";
            this.cbCounter2.UseVisualStyleBackColor = true;
            this.cbCounter2.CheckedChanged += new System.EventHandler(this.cbCounter2_CheckedChanged);
            // 
            // cbBGSubt
            // 
            this.cbBGSubt.AutoSize = true;
            this.cbBGSubt.Enabled = false;
            this.cbBGSubt.Location = new System.Drawing.Point(16, 251);
            this.cbBGSubt.Name = "cbBGSubt";
            this.cbBGSubt.Size = new System.Drawing.Size(174, 17);
            this.cbBGSubt.TabIndex = 41;
            this.cbBGSubt.Text = "Enable background subtraction";
            this.cbBGSubt.UseVisualStyleBackColor = true;
            this.cbBGSubt.CheckedChanged += new System.EventHandler(this.cbBGSubt_CheckedChanged);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lFLIMbin);
            this.groupBox2.Controls.Add(this.pbSnap);
            this.groupBox2.Controls.Add(this.lFileSize);
            this.groupBox2.Controls.Add(this.lReadBytes);
            this.groupBox2.Controls.Add(this.lBitPixel);
            this.groupBox2.Controls.Add(this.lInterFrame);
            this.groupBox2.Controls.Add(this.lTotFrame);
            this.groupBox2.Controls.Add(this.lTotAcq);
            this.groupBox2.Controls.Add(this.lFrameRate);
            this.groupBox2.Location = new System.Drawing.Point(298, 85);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(260, 176);
            this.groupBox2.TabIndex = 50;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Acquisition Parameters Summary";
            // 
            // lFLIMbin
            // 
            this.lFLIMbin.AutoSize = true;
            this.lFLIMbin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lFLIMbin.Location = new System.Drawing.Point(6, 136);
            this.lFLIMbin.Name = "lFLIMbin";
            this.lFLIMbin.Size = new System.Drawing.Size(79, 13);
            this.lFLIMbin.TabIndex = 63;
            this.lFLIMbin.Text = "FLIM bin-width:";
            this.lFLIMbin.Visible = false;
            // 
            // pbSnap
            // 
            this.pbSnap.Location = new System.Drawing.Point(190, 113);
            this.pbSnap.Maximum = 10000;
            this.pbSnap.Name = "pbSnap";
            this.pbSnap.Size = new System.Drawing.Size(64, 16);
            this.pbSnap.TabIndex = 61;
            this.pbSnap.Value = 10000;
            // 
            // lFileSize
            // 
            this.lFileSize.AutoSize = true;
            this.lFileSize.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lFileSize.Location = new System.Drawing.Point(6, 113);
            this.lFileSize.Name = "lFileSize";
            this.lFileSize.Size = new System.Drawing.Size(75, 13);
            this.lFileSize.TabIndex = 62;
            this.lFileSize.Text = "Snap file size: ";
            // 
            // lReadBytes
            // 
            this.lReadBytes.AutoSize = true;
            this.lReadBytes.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lReadBytes.Location = new System.Drawing.Point(6, 157);
            this.lReadBytes.Name = "lReadBytes";
            this.lReadBytes.Size = new System.Drawing.Size(93, 13);
            this.lReadBytes.TabIndex = 61;
            this.lReadBytes.Text = "Total data saved: ";
            this.lReadBytes.Visible = false;
            // 
            // lBitPixel
            // 
            this.lBitPixel.AutoSize = true;
            this.lBitPixel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lBitPixel.Location = new System.Drawing.Point(179, 24);
            this.lBitPixel.Name = "lBitPixel";
            this.lBitPixel.Size = new System.Drawing.Size(64, 13);
            this.lBitPixel.TabIndex = 60;
            this.lBitPixel.Text = "Bit per pixel:";
            // 
            // lInterFrame
            // 
            this.lInterFrame.AutoSize = true;
            this.lInterFrame.Location = new System.Drawing.Point(6, 93);
            this.lInterFrame.Name = "lInterFrame";
            this.lInterFrame.Size = new System.Drawing.Size(109, 13);
            this.lInterFrame.TabIndex = 56;
            this.lInterFrame.Text = "Inter-frame dead-time:";
            // 
            // lTotFrame
            // 
            this.lTotFrame.AutoSize = true;
            this.lTotFrame.Location = new System.Drawing.Point(6, 47);
            this.lTotFrame.Name = "lTotFrame";
            this.lTotFrame.Size = new System.Drawing.Size(85, 13);
            this.lTotFrame.TabIndex = 57;
            this.lTotFrame.Text = "Total frame time:";
            // 
            // lTotAcq
            // 
            this.lTotAcq.AutoSize = true;
            this.lTotAcq.Location = new System.Drawing.Point(6, 70);
            this.lTotAcq.Name = "lTotAcq";
            this.lTotAcq.Size = new System.Drawing.Size(109, 13);
            this.lTotAcq.TabIndex = 59;
            this.lTotAcq.Text = "Total acquisition time:";
            // 
            // lFrameRate
            // 
            this.lFrameRate.AutoSize = true;
            this.lFrameRate.Location = new System.Drawing.Point(6, 24);
            this.lFrameRate.Name = "lFrameRate";
            this.lFrameRate.Size = new System.Drawing.Size(60, 13);
            this.lFrameRate.TabIndex = 55;
            this.lFrameRate.Text = "Frame rate:";
            // 
            // gbDisplay
            // 
            this.gbDisplay.Controls.Add(this.cbGraph);
            this.gbDisplay.Controls.Add(this.cbDocked);
            this.gbDisplay.Controls.Add(this.cbRotate);
            this.gbDisplay.Controls.Add(this.cbFlipHoriz);
            this.gbDisplay.Controls.Add(this.cbFlipVertical);
            this.gbDisplay.Controls.Add(this.label2);
            this.gbDisplay.Controls.Add(this.cbResetLevel);
            this.gbDisplay.Controls.Add(this.label1);
            this.gbDisplay.Controls.Add(this.cbEqualizer);
            this.gbDisplay.Location = new System.Drawing.Point(12, 119);
            this.gbDisplay.Name = "gbDisplay";
            this.gbDisplay.Size = new System.Drawing.Size(271, 140);
            this.gbDisplay.TabIndex = 44;
            this.gbDisplay.TabStop = false;
            this.gbDisplay.Text = "Plot settings (only for visualization)";
            // 
            // cbGraph
            // 
            this.cbGraph.AutoSize = true;
            this.cbGraph.Location = new System.Drawing.Point(18, 47);
            this.cbGraph.Name = "cbGraph";
            this.cbGraph.Size = new System.Drawing.Size(106, 17);
            this.cbGraph.TabIndex = 63;
            this.cbGraph.Text = "Enable Time Plot";
            this.cbGraph.UseVisualStyleBackColor = true;
            this.cbGraph.CheckedChanged += new System.EventHandler(this.cbGraph_CheckedChanged);
            // 
            // cbDocked
            // 
            this.cbDocked.AutoSize = true;
            this.cbDocked.Location = new System.Drawing.Point(132, 47);
            this.cbDocked.Name = "cbDocked";
            this.cbDocked.Size = new System.Drawing.Size(134, 17);
            this.cbDocked.TabIndex = 62;
            this.cbDocked.Text = "Keep windows docked";
            this.cbDocked.UseVisualStyleBackColor = true;
            this.cbDocked.CheckedChanged += new System.EventHandler(this.cbDocked_CheckedChanged);
            // 
            // cbRotate
            // 
            this.cbRotate.AutoSize = true;
            this.cbRotate.Checked = true;
            this.cbRotate.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbRotate.Location = new System.Drawing.Point(164, 24);
            this.cbRotate.Name = "cbRotate";
            this.cbRotate.Size = new System.Drawing.Size(105, 17);
            this.cbRotate.TabIndex = 61;
            this.cbRotate.Text = "Rotate 90° CCW";
            this.cbRotate.UseVisualStyleBackColor = true;
            this.cbRotate.CheckedChanged += new System.EventHandler(this.cbRotate_CheckedChanged);
            // 
            // cbFlipHoriz
            // 
            this.cbFlipHoriz.AutoSize = true;
            this.cbFlipHoriz.Location = new System.Drawing.Point(18, 24);
            this.cbFlipHoriz.Name = "cbFlipHoriz";
            this.cbFlipHoriz.Size = new System.Drawing.Size(67, 17);
            this.cbFlipHoriz.TabIndex = 60;
            this.cbFlipHoriz.Text = "Flip on X";
            this.cbFlipHoriz.UseVisualStyleBackColor = true;
            this.cbFlipHoriz.CheckedChanged += new System.EventHandler(this.cbFlipHoriz_CheckedChanged);
            // 
            // cbFlipVertical
            // 
            this.cbFlipVertical.AutoSize = true;
            this.cbFlipVertical.Location = new System.Drawing.Point(91, 24);
            this.cbFlipVertical.Name = "cbFlipVertical";
            this.cbFlipVertical.Size = new System.Drawing.Size(67, 17);
            this.cbFlipVertical.TabIndex = 59;
            this.cbFlipVertical.Text = "Flip on Y";
            this.cbFlipVertical.UseVisualStyleBackColor = true;
            this.cbFlipVertical.CheckedChanged += new System.EventHandler(this.cbFlipVertical_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(157, 122);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(85, 13);
            this.label2.TabIndex = 46;
            this.label2.Text = "Reset BW Level";
            // 
            // cbResetLevel
            // 
            this.cbResetLevel.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbResetLevel.BackgroundImage = global::HermesView.Properties.Resources.reset;
            this.cbResetLevel.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cbResetLevel.Location = new System.Drawing.Point(172, 71);
            this.cbResetLevel.Name = "cbResetLevel";
            this.cbResetLevel.Size = new System.Drawing.Size(48, 48);
            this.cbResetLevel.TabIndex = 45;
            this.cbResetLevel.UseVisualStyleBackColor = true;
            this.cbResetLevel.Click += new System.EventHandler(this.cbResetLevel_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(34, 122);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(79, 13);
            this.label1.TabIndex = 44;
            this.label1.Text = "Auto BW Level";
            // 
            // cbEqualizer
            // 
            this.cbEqualizer.Appearance = System.Windows.Forms.Appearance.Button;
            this.cbEqualizer.BackgroundImage = global::HermesView.Properties.Resources.equalizer;
            this.cbEqualizer.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.cbEqualizer.Location = new System.Drawing.Point(49, 71);
            this.cbEqualizer.Name = "cbEqualizer";
            this.cbEqualizer.Size = new System.Drawing.Size(48, 48);
            this.cbEqualizer.TabIndex = 43;
            this.cbEqualizer.UseVisualStyleBackColor = true;
            this.cbEqualizer.CheckedChanged += new System.EventHandler(this.cbEqualizer_CheckedChanged);
            this.cbEqualizer.Click += new System.EventHandler(this.cbEqualizer_Click);
            // 
            // saveFD
            // 
            this.saveFD.DefaultExt = "ome.tiff";
            this.saveFD.FileName = "Image";
            this.saveFD.Filter = "OME-tiff files|*.ome.tiff";
            this.saveFD.RestoreDirectory = true;
            this.saveFD.SupportMultiDottedExtensions = true;
            this.saveFD.Title = "Save images as";
            // 
            // pCButtons
            // 
            this.pCButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.pCButtons.Controls.Add(this.bSaveHermes);
            this.pCButtons.Controls.Add(this.bClose);
            this.pCButtons.Controls.Add(this.bSave);
            this.pCButtons.Location = new System.Drawing.Point(320, 752);
            this.pCButtons.Name = "pCButtons";
            this.pCButtons.Size = new System.Drawing.Size(247, 64);
            this.pCButtons.TabIndex = 51;
            // 
            // bSaveHermes
            // 
            this.bSaveHermes.BackgroundImage = global::HermesView.Properties.Resources.saveHermes;
            this.bSaveHermes.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bSaveHermes.Location = new System.Drawing.Point(18, 3);
            this.bSaveHermes.Name = "bSaveHermes";
            this.bSaveHermes.Size = new System.Drawing.Size(60, 60);
            this.bSaveHermes.TabIndex = 20;
            this.bSaveHermes.UseVisualStyleBackColor = true;
            this.bSaveHermes.Click += new System.EventHandler(this.bSaveHermes_Click);
            // 
            // bClose
            // 
            this.bClose.BackgroundImage = global::HermesView.Properties.Resources.exit1;
            this.bClose.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.bClose.Location = new System.Drawing.Point(180, 3);
            this.bClose.Name = "bClose";
            this.bClose.Size = new System.Drawing.Size(60, 60);
            this.bClose.TabIndex = 19;
            this.bClose.UseVisualStyleBackColor = true;
            this.bClose.Click += new System.EventHandler(this.bClose_Click);
            // 
            // bSave
            // 
            this.bSave.BackgroundImage = global::HermesView.Properties.Resources.saveTIFF;
            this.bSave.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bSave.Location = new System.Drawing.Point(83, 3);
            this.bSave.Name = "bSave";
            this.bSave.Size = new System.Drawing.Size(59, 60);
            this.bSave.TabIndex = 18;
            this.bSave.UseVisualStyleBackColor = true;
            this.bSave.Click += new System.EventHandler(this.bSave_Click);
            // 
            // saveHermesD
            // 
            this.saveHermesD.DefaultExt = "hrm";
            this.saveHermesD.FileName = "Images";
            this.saveHermesD.Filter = "hrm file|*.hrm";
            this.saveHermesD.RestoreDirectory = true;
            this.saveHermesD.Title = "Save Images as";
            // 
            // saveContAcq
            // 
            this.saveContAcq.DefaultExt = "hrm";
            this.saveContAcq.FileName = "contacq";
            this.saveContAcq.Filter = "hrm file|*.hrm";
            this.saveContAcq.RestoreDirectory = true;
            this.saveContAcq.Title = "Save Images as";
            // 
            // groupBox3
            // 
            this.groupBox3.Location = new System.Drawing.Point(12, 657);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(548, 93);
            this.groupBox3.TabIndex = 56;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Playback Control";
            // 
            // pDisplay
            // 
            this.pDisplay.BackColor = System.Drawing.Color.Transparent;
            this.pDisplay.Controls.Add(this.bPlay);
            this.pDisplay.Controls.Add(this.bPlayRev);
            this.pDisplay.Controls.Add(this.bMinusOne);
            this.pDisplay.Controls.Add(this.bPlusOne);
            this.pDisplay.Controls.Add(this.bLast);
            this.pDisplay.Controls.Add(this.bFirst);
            this.pDisplay.Controls.Add(this.lActualFrame);
            this.pDisplay.Controls.Add(this.bContinuousPlay);
            this.pDisplay.Controls.Add(this.hbImSlide);
            this.pDisplay.Location = new System.Drawing.Point(18, 672);
            this.pDisplay.Name = "pDisplay";
            this.pDisplay.Size = new System.Drawing.Size(528, 74);
            this.pDisplay.TabIndex = 52;
            // 
            // bPlay
            // 
            this.bPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.bPlay.BackgroundImage = global::HermesView.Properties.Resources.play;
            this.bPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bPlay.Location = new System.Drawing.Point(470, 34);
            this.bPlay.Name = "bPlay";
            this.bPlay.Size = new System.Drawing.Size(36, 35);
            this.bPlay.TabIndex = 46;
            this.bPlay.UseVisualStyleBackColor = true;
            this.bPlay.CheckedChanged += new System.EventHandler(this.bPlay_CheckedChanged);
            // 
            // bPlayRev
            // 
            this.bPlayRev.Appearance = System.Windows.Forms.Appearance.Button;
            this.bPlayRev.BackgroundImage = global::HermesView.Properties.Resources.play_rev;
            this.bPlayRev.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bPlayRev.Location = new System.Drawing.Point(390, 34);
            this.bPlayRev.Name = "bPlayRev";
            this.bPlayRev.Size = new System.Drawing.Size(36, 35);
            this.bPlayRev.TabIndex = 49;
            this.bPlayRev.UseVisualStyleBackColor = true;
            this.bPlayRev.CheckedChanged += new System.EventHandler(this.bPlayRev_CheckedChanged);
            // 
            // bMinusOne
            // 
            this.bMinusOne.BackgroundImage = global::HermesView.Properties.Resources.arrow_left;
            this.bMinusOne.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bMinusOne.Location = new System.Drawing.Point(245, 34);
            this.bMinusOne.Name = "bMinusOne";
            this.bMinusOne.Size = new System.Drawing.Size(35, 35);
            this.bMinusOne.TabIndex = 51;
            this.bMinusOne.UseVisualStyleBackColor = true;
            this.bMinusOne.Click += new System.EventHandler(this.bMinusOne_Click);
            // 
            // bPlusOne
            // 
            this.bPlusOne.BackgroundImage = global::HermesView.Properties.Resources.arrow_right;
            this.bPlusOne.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bPlusOne.Location = new System.Drawing.Point(285, 34);
            this.bPlusOne.Name = "bPlusOne";
            this.bPlusOne.Size = new System.Drawing.Size(35, 35);
            this.bPlusOne.TabIndex = 50;
            this.bPlusOne.UseVisualStyleBackColor = true;
            this.bPlusOne.Click += new System.EventHandler(this.bPlusOne_Click);
            // 
            // bLast
            // 
            this.bLast.BackgroundImage = global::HermesView.Properties.Resources.arrowd_right;
            this.bLast.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bLast.Location = new System.Drawing.Point(325, 34);
            this.bLast.Name = "bLast";
            this.bLast.Size = new System.Drawing.Size(35, 35);
            this.bLast.TabIndex = 40;
            this.bLast.UseVisualStyleBackColor = true;
            this.bLast.Click += new System.EventHandler(this.bLast_Click);
            // 
            // bFirst
            // 
            this.bFirst.BackgroundImage = global::HermesView.Properties.Resources.arrowd_left;
            this.bFirst.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bFirst.Location = new System.Drawing.Point(205, 34);
            this.bFirst.Name = "bFirst";
            this.bFirst.Size = new System.Drawing.Size(35, 35);
            this.bFirst.TabIndex = 41;
            this.bFirst.UseVisualStyleBackColor = true;
            this.bFirst.Click += new System.EventHandler(this.bFirst_Click);
            // 
            // lActualFrame
            // 
            this.lActualFrame.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lActualFrame.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lActualFrame.Location = new System.Drawing.Point(17, 39);
            this.lActualFrame.Name = "lActualFrame";
            this.lActualFrame.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.lActualFrame.Size = new System.Drawing.Size(182, 33);
            this.lActualFrame.TabIndex = 48;
            this.lActualFrame.Text = "Frame\r\nStep";
            // 
            // bContinuousPlay
            // 
            this.bContinuousPlay.Appearance = System.Windows.Forms.Appearance.Button;
            this.bContinuousPlay.BackgroundImage = global::HermesView.Properties.Resources.arrow_continue;
            this.bContinuousPlay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bContinuousPlay.Location = new System.Drawing.Point(430, 34);
            this.bContinuousPlay.Name = "bContinuousPlay";
            this.bContinuousPlay.Size = new System.Drawing.Size(36, 35);
            this.bContinuousPlay.TabIndex = 42;
            this.bContinuousPlay.UseVisualStyleBackColor = true;
            this.bContinuousPlay.CheckedChanged += new System.EventHandler(this.bContinuousPlay_CheckedChanged);
            // 
            // hbImSlide
            // 
            this.hbImSlide.LargeChange = 1;
            this.hbImSlide.Location = new System.Drawing.Point(9, 1);
            this.hbImSlide.Maximum = 0;
            this.hbImSlide.Name = "hbImSlide";
            this.hbImSlide.Size = new System.Drawing.Size(515, 45);
            this.hbImSlide.TabIndex = 47;
            this.hbImSlide.TickFrequency = 100000;
            this.hbImSlide.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.hbImSlide.Scroll += new System.EventHandler(this.hbImSlide_Scroll);
            // 
            // bRecallSettings
            // 
            this.bRecallSettings.Location = new System.Drawing.Point(154, 91);
            this.bRecallSettings.Name = "bRecallSettings";
            this.bRecallSettings.Size = new System.Drawing.Size(129, 23);
            this.bRecallSettings.TabIndex = 61;
            this.bRecallSettings.Text = "Recall settings";
            this.bRecallSettings.UseVisualStyleBackColor = true;
            this.bRecallSettings.Click += new System.EventHandler(this.bRecallSettings_Click);
            // 
            // bSaveSettings
            // 
            this.bSaveSettings.Location = new System.Drawing.Point(12, 91);
            this.bSaveSettings.Name = "bSaveSettings";
            this.bSaveSettings.Size = new System.Drawing.Size(129, 23);
            this.bSaveSettings.TabIndex = 62;
            this.bSaveSettings.Text = "Save settings";
            this.bSaveSettings.UseVisualStyleBackColor = true;
            this.bSaveSettings.Click += new System.EventHandler(this.bSaveSettings_Click);
            // 
            // bContAcq
            // 
            this.bContAcq.BackgroundImage = global::HermesView.Properties.Resources.contacq;
            this.bContAcq.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bContAcq.Location = new System.Drawing.Point(145, 755);
            this.bContAcq.Name = "bContAcq";
            this.bContAcq.Size = new System.Drawing.Size(62, 60);
            this.bContAcq.TabIndex = 60;
            this.bContAcq.UseVisualStyleBackColor = true;
            this.bContAcq.Click += new System.EventHandler(this.bContAcq_Click);
            // 
            // bLoadBG
            // 
            this.bLoadBG.BackgroundImage = global::HermesView.Properties.Resources.BG_subt;
            this.bLoadBG.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bLoadBG.Location = new System.Drawing.Point(241, 755);
            this.bLoadBG.Name = "bLoadBG";
            this.bLoadBG.Size = new System.Drawing.Size(62, 60);
            this.bLoadBG.TabIndex = 40;
            this.bLoadBG.UseVisualStyleBackColor = true;
            this.bLoadBG.Click += new System.EventHandler(this.bLoadBG_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::HermesView.Properties.Resources.PELTARIA_Logo_RGB_pallino;
            this.pictureBox2.InitialImage = null;
            this.pictureBox2.Location = new System.Drawing.Point(12, 12);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(71, 64);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox2.TabIndex = 59;
            this.pictureBox2.TabStop = false;
            // 
            // bSnap
            // 
            this.bSnap.BackgroundImage = global::HermesView.Properties.Resources.photo;
            this.bSnap.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bSnap.Location = new System.Drawing.Point(79, 755);
            this.bSnap.Name = "bSnap";
            this.bSnap.Size = new System.Drawing.Size(61, 60);
            this.bSnap.TabIndex = 29;
            this.bSnap.UseVisualStyleBackColor = true;
            this.bSnap.Click += new System.EventHandler(this.bSnap_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.BackgroundImage = global::HermesView.Properties.Resources.logo_hermes_intero;
            this.pictureBox1.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox1.Location = new System.Drawing.Point(312, 4);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(227, 74);
            this.pictureBox1.TabIndex = 45;
            this.pictureBox1.TabStop = false;
            // 
            // bLive
            // 
            this.bLive.BackgroundImage = global::HermesView.Properties.Resources.live;
            this.bLive.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.bLive.Location = new System.Drawing.Point(12, 755);
            this.bLive.Name = "bLive";
            this.bLive.Size = new System.Drawing.Size(62, 60);
            this.bLive.TabIndex = 28;
            this.bLive.UseVisualStyleBackColor = true;
            this.bLive.Click += new System.EventHandler(this.bLive_Click);
            // 
            // HermesView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ClientSize = new System.Drawing.Size(565, 818);
            this.ControlBox = false;
            this.Controls.Add(this.bSaveSettings);
            this.Controls.Add(this.bRecallSettings);
            this.Controls.Add(this.bContAcq);
            this.Controls.Add(this.bLoadBG);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.bSnap);
            this.Controls.Add(this.pDisplay);
            this.Controls.Add(this.pCButtons);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.bLive);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.gbDisplay);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.lDevice);
            this.Controls.Add(this.groupBox3);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.MaximizeBox = false;
            this.Name = "HermesView";
            this.Text = "HermesView";
            this.Load += new System.EventHandler(this.HermesView_Load);
            this.Move += new System.EventHandler(this.HermesView_Move);
            this.groupBox1.ResumeLayout(false);
            this.pCSettings.ResumeLayout(false);
            this.pCSettings.PerformLayout();
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.gbGating.ResumeLayout(false);
            this.tabpGate.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udLen3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udGap2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLen2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udGap1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udLen1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udShift1)).EndInit();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMLength)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMsteps)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMstart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFLIMshift)).EndInit();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart3)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStop1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udCoarseGateStart1)).EndInit();
            this.pSyncOut.ResumeLayout(false);
            this.gbSyncOut.ResumeLayout(false);
            this.gbSyncOut.PerformLayout();
            this.tabAdv.ResumeLayout(false);
            this.tabSettings.ResumeLayout(false);
            this.tabSettings.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udNcounters)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nFramesNorm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBinnNorm)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nFramesAdv)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nBinnAdv)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.groupBox5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMultiSyncFrames)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.gbDisplay.ResumeLayout(false);
            this.gbDisplay.PerformLayout();
            this.pCButtons.ResumeLayout(false);
            this.pDisplay.ResumeLayout(false);
            this.pDisplay.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hbImSlide)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
