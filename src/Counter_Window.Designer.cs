namespace HermesView
{
    partial class Counter_Window
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.gbLUT = new System.Windows.Forms.GroupBox();
            this.udMaxValue = new System.Windows.Forms.NumericUpDown();
            this.pbLUT = new System.Windows.Forms.PictureBox();
            this.udMinValue = new System.Windows.Forms.NumericUpDown();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            this.picture = new System.Windows.Forms.Label();
            this.gbLUT.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLUT)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMinValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // gbLUT
            // 
            this.gbLUT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbLUT.Controls.Add(this.udMaxValue);
            this.gbLUT.Controls.Add(this.pbLUT);
            this.gbLUT.Controls.Add(this.udMinValue);
            this.gbLUT.Controls.Add(this.trackBar1);
            this.gbLUT.Controls.Add(this.picture);
            this.gbLUT.Location = new System.Drawing.Point(10, 9);
            this.gbLUT.Margin = new System.Windows.Forms.Padding(1);
            this.gbLUT.Name = "gbLUT";
            this.gbLUT.Size = new System.Drawing.Size(979, 466);
            this.gbLUT.TabIndex = 59;
            this.gbLUT.TabStop = false;
            this.gbLUT.Text = "Live Viewer";
            // 
            // udMaxValue
            // 
            this.udMaxValue.Location = new System.Drawing.Point(13, 17);
            this.udMaxValue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udMaxValue.Name = "udMaxValue";
            this.udMaxValue.Size = new System.Drawing.Size(57, 20);
            this.udMaxValue.TabIndex = 45;
            this.udMaxValue.Value = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udMaxValue.ValueChanged += new System.EventHandler(this.udMaxValue_ValueChanged);
            // 
            // pbLUT
            // 
            this.pbLUT.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.pbLUT.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pbLUT.Location = new System.Drawing.Point(41, 43);
            this.pbLUT.Name = "pbLUT";
            this.pbLUT.Size = new System.Drawing.Size(29, 389);
            this.pbLUT.TabIndex = 54;
            this.pbLUT.TabStop = false;
            // 
            // udMinValue
            // 
            this.udMinValue.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.udMinValue.Location = new System.Drawing.Point(13, 435);
            this.udMinValue.Margin = new System.Windows.Forms.Padding(0);
            this.udMinValue.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.udMinValue.Name = "udMinValue";
            this.udMinValue.Size = new System.Drawing.Size(57, 20);
            this.udMinValue.TabIndex = 44;
            this.udMinValue.ValueChanged += new System.EventHandler(this.udMinValue_ValueChanged);
            // 
            // trackBar1
            // 
            this.trackBar1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)));
            this.trackBar1.Location = new System.Drawing.Point(13, 43);
            this.trackBar1.Maximum = 250;
            this.trackBar1.Minimum = 50;
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Orientation = System.Windows.Forms.Orientation.Vertical;
            this.trackBar1.Size = new System.Drawing.Size(45, 389);
            this.trackBar1.TabIndex = 55;
            this.trackBar1.TickStyle = System.Windows.Forms.TickStyle.None;
            this.trackBar1.Value = 150;
            this.trackBar1.Scroll += new System.EventHandler(this.trackBar1_Scroll);
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // picture
            // 
            this.picture.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.picture.Location = new System.Drawing.Point(85, 12);
            this.picture.Margin = new System.Windows.Forms.Padding(0);
            this.picture.Name = "picture";
            this.picture.Size = new System.Drawing.Size(887, 448);
            this.picture.TabIndex = 53;
            this.picture.Paint += new System.Windows.Forms.PaintEventHandler(this.picture_Paint);
            this.picture.MouseClick += new System.Windows.Forms.MouseEventHandler(this.picture_MouseClick);
            this.picture.MouseMove += new System.Windows.Forms.MouseEventHandler(this.picture_MouseMove);
            // 
            // Counter_Window
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(999, 484);
            this.ControlBox = false;
            this.Controls.Add(this.gbLUT);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MinimumSize = new System.Drawing.Size(400, 220);
            this.Name = "Counter_Window";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form1";
            this.Move += new System.EventHandler(this.Counter_Window_Move);
            this.Resize += new System.EventHandler(this.Counter_Window_Resize);
            this.gbLUT.ResumeLayout(false);
            this.gbLUT.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.udMaxValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbLUT)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.udMinValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.GroupBox gbLUT;
        private System.Windows.Forms.PictureBox pbLUT;
        private System.Windows.Forms.Label picture;
        public System.Windows.Forms.NumericUpDown udMaxValue;
        public System.Windows.Forms.NumericUpDown udMinValue;
        public System.Windows.Forms.TrackBar trackBar1;
    }
}
