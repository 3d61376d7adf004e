namespace HermesView
{
    partial class CountsTime_window
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.graph = new ZedGraph.ZedGraphControl();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.cbTrack6 = new System.Windows.Forms.CheckBox();
            this.cbTrack5 = new System.Windows.Forms.CheckBox();
            this.cbTrack4 = new System.Windows.Forms.CheckBox();
            this.cbTrack3 = new System.Windows.Forms.CheckBox();
            this.cbTrack2 = new System.Windows.Forms.CheckBox();
            this.cbTrack1 = new System.Windows.Forms.CheckBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rbTrack1 = new System.Windows.Forms.RadioButton();
            this.rbTrack6 = new System.Windows.Forms.RadioButton();
            this.rbTrack2 = new System.Windows.Forms.RadioButton();
            this.rbTrack5 = new System.Windows.Forms.RadioButton();
            this.rbTrack3 = new System.Windows.Forms.RadioButton();
            this.rbTrack4 = new System.Windows.Forms.RadioButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // graph
            // 
            this.graph.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.graph.Location = new System.Drawing.Point(10, 57);
            this.graph.Name = "graph";
            this.graph.ScrollGrace = 0D;
            this.graph.ScrollMaxX = 0D;
            this.graph.ScrollMaxY = 0D;
            this.graph.ScrollMaxY2 = 0D;
            this.graph.ScrollMinX = 0D;
            this.graph.ScrollMinY = 0D;
            this.graph.ScrollMinY2 = 0D;
            this.graph.Size = new System.Drawing.Size(975, 415);
            this.graph.TabIndex = 0;
                        // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(7, 25);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 34;
            this.label3.Text = "Selected";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(7, 7);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(46, 13);
            this.label2.TabIndex = 33;
            this.label2.Text = "Enabled";
            // 
            // cbTrack6
            // 
            this.cbTrack6.AutoSize = true;
            this.cbTrack6.BackColor = System.Drawing.Color.Red;
            this.cbTrack6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack6.Location = new System.Drawing.Point(163, 8);
            this.cbTrack6.Name = "cbTrack6";
            this.cbTrack6.Size = new System.Drawing.Size(12, 11);
            this.cbTrack6.TabIndex = 32;
            this.cbTrack6.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack6.UseVisualStyleBackColor = false;
            this.cbTrack6.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // cbTrack5
            // 
            this.cbTrack5.AutoSize = true;
            this.cbTrack5.BackColor = System.Drawing.Color.Red;
            this.cbTrack5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack5.Location = new System.Drawing.Point(143, 8);
            this.cbTrack5.Name = "cbTrack5";
            this.cbTrack5.Size = new System.Drawing.Size(12, 11);
            this.cbTrack5.TabIndex = 31;
            this.cbTrack5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack5.UseVisualStyleBackColor = false;
            this.cbTrack5.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // cbTrack4
            // 
            this.cbTrack4.AutoSize = true;
            this.cbTrack4.BackColor = System.Drawing.Color.Red;
            this.cbTrack4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack4.Location = new System.Drawing.Point(123, 8);
            this.cbTrack4.Name = "cbTrack4";
            this.cbTrack4.Size = new System.Drawing.Size(12, 11);
            this.cbTrack4.TabIndex = 30;
            this.cbTrack4.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack4.UseVisualStyleBackColor = false;
            this.cbTrack4.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // cbTrack3
            // 
            this.cbTrack3.AutoSize = true;
            this.cbTrack3.BackColor = System.Drawing.Color.Red;
            this.cbTrack3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack3.Location = new System.Drawing.Point(103, 8);
            this.cbTrack3.Name = "cbTrack3";
            this.cbTrack3.Size = new System.Drawing.Size(12, 11);
            this.cbTrack3.TabIndex = 29;
            this.cbTrack3.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack3.UseVisualStyleBackColor = false;
            this.cbTrack3.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // cbTrack2
            // 
            this.cbTrack2.AutoSize = true;
            this.cbTrack2.BackColor = System.Drawing.Color.Red;
            this.cbTrack2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack2.Location = new System.Drawing.Point(83, 8);
            this.cbTrack2.Name = "cbTrack2";
            this.cbTrack2.Size = new System.Drawing.Size(12, 11);
            this.cbTrack2.TabIndex = 28;
            this.cbTrack2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack2.UseVisualStyleBackColor = false;
            this.cbTrack2.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // cbTrack1
            // 
            this.cbTrack1.AutoSize = true;
            this.cbTrack1.BackColor = System.Drawing.Color.Red;
            this.cbTrack1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.cbTrack1.Location = new System.Drawing.Point(63, 8);
            this.cbTrack1.Name = "cbTrack1";
            this.cbTrack1.Size = new System.Drawing.Size(12, 11);
            this.cbTrack1.TabIndex = 27;
            this.cbTrack1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.cbTrack1.UseVisualStyleBackColor = false;
            this.cbTrack1.CheckedChanged += new System.EventHandler(this.cbTrack_CheckedChanged);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.rbTrack1);
            this.panel1.Controls.Add(this.rbTrack6);
            this.panel1.Controls.Add(this.rbTrack2);
            this.panel1.Controls.Add(this.rbTrack5);
            this.panel1.Controls.Add(this.rbTrack3);
            this.panel1.Controls.Add(this.rbTrack4);
            this.panel1.Location = new System.Drawing.Point(59, 17);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(120, 35);
            this.panel1.TabIndex = 35;
            // 
            // rbTrack1
            // 
            this.rbTrack1.AutoSize = true;
            this.rbTrack1.Enabled = false;
            this.rbTrack1.Location = new System.Drawing.Point(3, 7);
            this.rbTrack1.Name = "rbTrack1";
            this.rbTrack1.Size = new System.Drawing.Size(14, 13);
            this.rbTrack1.TabIndex = 16;
            this.rbTrack1.TabStop = true;
            this.rbTrack1.UseVisualStyleBackColor = true;
            this.rbTrack1.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // rbTrack6
            // 
            this.rbTrack6.AutoSize = true;
            this.rbTrack6.Enabled = false;
            this.rbTrack6.Location = new System.Drawing.Point(103, 7);
            this.rbTrack6.Name = "rbTrack6";
            this.rbTrack6.Size = new System.Drawing.Size(14, 13);
            this.rbTrack6.TabIndex = 21;
            this.rbTrack6.TabStop = true;
            this.rbTrack6.UseVisualStyleBackColor = true;
            this.rbTrack6.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // rbTrack2
            // 
            this.rbTrack2.AutoSize = true;
            this.rbTrack2.Enabled = false;
            this.rbTrack2.Location = new System.Drawing.Point(23, 7);
            this.rbTrack2.Name = "rbTrack2";
            this.rbTrack2.Size = new System.Drawing.Size(14, 13);
            this.rbTrack2.TabIndex = 17;
            this.rbTrack2.TabStop = true;
            this.rbTrack2.UseVisualStyleBackColor = true;
            this.rbTrack2.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // rbTrack5
            // 
            this.rbTrack5.AutoSize = true;
            this.rbTrack5.Enabled = false;
            this.rbTrack5.Location = new System.Drawing.Point(83, 7);
            this.rbTrack5.Name = "rbTrack5";
            this.rbTrack5.Size = new System.Drawing.Size(14, 13);
            this.rbTrack5.TabIndex = 20;
            this.rbTrack5.TabStop = true;
            this.rbTrack5.UseVisualStyleBackColor = true;
            this.rbTrack5.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // rbTrack3
            // 
            this.rbTrack3.AutoSize = true;
            this.rbTrack3.Enabled = false;
            this.rbTrack3.Location = new System.Drawing.Point(43, 7);
            this.rbTrack3.Name = "rbTrack3";
            this.rbTrack3.Size = new System.Drawing.Size(14, 13);
            this.rbTrack3.TabIndex = 18;
            this.rbTrack3.TabStop = true;
            this.rbTrack3.UseVisualStyleBackColor = true;
            this.rbTrack3.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // rbTrack4
            // 
            this.rbTrack4.AutoSize = true;
            this.rbTrack4.Enabled = false;
            this.rbTrack4.Location = new System.Drawing.Point(63, 7);
            this.rbTrack4.Name = "rbTrack4";
            this.rbTrack4.Size = new System.Drawing.Size(14, 13);
            this.rbTrack4.TabIndex = 19;
            this.rbTrack4.TabStop = true;
            this.rbTrack4.UseVisualStyleBackColor = true;
            this.rbTrack4.CheckedChanged += new System.EventHandler(this.rbTrack_CheckedChanged);
            // 
            // CountsTime_window
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(999, 484);
            this.ControlBox = false;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.cbTrack6);
            this.Controls.Add(this.cbTrack5);
            this.Controls.Add(this.cbTrack4);
            this.Controls.Add(this.cbTrack3);
            this.Controls.Add(this.cbTrack2);
            this.Controls.Add(this.cbTrack1);
            this.Controls.Add(this.graph);
            this.Controls.Add(this.panel1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "CountsTime_window";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Counts vs Time";
            this.Load += new System.EventHandler(this.CountsTime_window_Load);
            this.Move += new System.EventHandler(this.CountsTime_window_Move);
            this.Resize += new System.EventHandler(this.CountsTime_window_Resize);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private ZedGraph.ZedGraphControl graph;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        public System.Windows.Forms.CheckBox cbTrack6;
        public System.Windows.Forms.CheckBox cbTrack5;
        public System.Windows.Forms.CheckBox cbTrack4;
        public System.Windows.Forms.CheckBox cbTrack3;
        public System.Windows.Forms.CheckBox cbTrack2;
        public System.Windows.Forms.CheckBox cbTrack1;
        private System.Windows.Forms.Panel panel1;
        public System.Windows.Forms.RadioButton rbTrack1;
        public System.Windows.Forms.RadioButton rbTrack6;
        public System.Windows.Forms.RadioButton rbTrack2;
        public System.Windows.Forms.RadioButton rbTrack5;
        public System.Windows.Forms.RadioButton rbTrack3;
        public System.Windows.Forms.RadioButton rbTrack4;
    }
}
