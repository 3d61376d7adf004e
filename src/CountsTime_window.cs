using System;
using System.Windows.Forms;
using System.Drawing;
using ZedGraph;

namespace HermesView
{
    public partial class CountsTime_window : Form
    {
        #region Private declarations

        private CheckBox[] cbTracks;
        private RadioButton[] rbTracks;
        /// <summary>
        /// One-shot flags, as in FLIM_window: false lets the re-entrant CheckedChanged of a track
        /// whose tick was put back only reset the flag.
        /// </summary>
        private bool[] cbTrackEvent = { true, true, true, true, true, true };
        /// <summary>
        /// Frames plotted since the last reset. Live points arrive with X = 0 and are numbered by
        /// this count.
        /// </summary>
        private int nPoints;

        #endregion

        #region Public declarations

        public HermesView parent;
        /// <summary>
        /// Counter window (1 to 3) in which the pixel of each track was picked, 0 for none.
        /// </summary>
        public int[] counter = new int[6];
        public int[] pixelx = new int[6];
        public int[] pixely = new int[6];
        public bool blockParentMove;
        /// <summary>
        /// Count of enabled tracks. It never drops below 1 once a track is on.
        /// </summary>
        public int NGraphs = 0;
        /// <summary>
        /// Zero-based index of the selected track, set only by the rbTrack handlers.
        /// </summary>
        public int activeGraph;

        #endregion

        #region ------------------ subroutines ------------------

        public CountsTime_window()
        {
            InitializeComponent();
            cbTracks = new CheckBox[] { cbTrack1, cbTrack2, cbTrack3, cbTrack4, cbTrack5, cbTrack6 };
            rbTracks = new RadioButton[] { rbTrack1, rbTrack2, rbTrack3, rbTrack4, rbTrack5, rbTrack6 };
        }

        private void CountsTime_window_Resize(object sender, EventArgs e)
        {
            this.graph.Location = new System.Drawing.Point(10, 80 - 40);
            this.graph.Size = new System.Drawing.Size(this.ClientRectangle.Width - 20, this.ClientRectangle.Height - 60);

            parent.SendUpdateBitmapSettings();
        }

        private void CountsTime_window_Load(object sender, EventArgs e)
        {
            GraphPane pane = graph.GraphPane;

            pane.Title.Text = "Counts vs Time";
            pane.XAxis.Title.Text = "Frame";
            pane.YAxis.Title.Text = "Counts";

            pane.YAxis.MajorGrid.IsVisible = true;
            pane.XAxis.MajorGrid.IsVisible = true;

            pane.Legend.IsVisible = true;
            pane.Legend.Border.IsVisible = false;

            graph.IsShowPointValues = true;

            graph.AxisChange();
            CountsTime_window_Resize(this, null);
        }

        /// <summary>
        /// Live: one new point per named series, numbered by the frames since the last reset.
        /// Entries without a name belong to tracks that have no pixel yet and are not plotted.
        /// </summary>
        public void Update_Graph(PointPair[] points, string[] names, Color[] colors, bool reset)
        {
            int nSeries = Array.FindAll(names, n => n != null).Length;
            if (reset || graph.GraphPane.CurveList.Count != nSeries)
            {
                graph.GraphPane.CurveList.Clear();
                nPoints = 0;
                for (int i = 0; i < nSeries; i++)
                    AddCurve(names[i], new PointPairList(), colors[i]);
            }
            for (int i = 0; i < nSeries; i++)
            {
                graph.GraphPane.CurveList[i].Label.Text = names[i];
                graph.GraphPane.CurveList[i].AddPoint(nPoints, points[i].Y);
            }
            nPoints++;

            graph.AxisChange();
            graph.Refresh();
        }

        /// <summary>
        /// Replay: the curves become the given histories, with the frame index on x.
        /// </summary>
        public void Update_Graph_List(PointPairList[] lists, string[] names, Color[] colors)
        {
            graph.GraphPane.CurveList.Clear();
            nPoints = 0;
            for (int i = 0; i < lists.Length; i++)
            {
                if (names[i] == null)
                    continue;
                AddCurve(names[i], lists[i], colors[i]);
            }

            graph.AxisChange();
            graph.Refresh();
        }

        private void AddCurve(string name, PointPairList points, Color color)
        {
            LineItem curve = graph.GraphPane.AddCurve(name, points, color, SymbolType.Circle);
            curve.Line.Width = 2f;
            curve.Symbol.Size = 5f;
            curve.Symbol.Fill = new Fill(color);
        }

        #endregion

        private void CountsTime_window_Move(object sender, EventArgs e)
        {
            if (parent.cbDocked.Checked)
            {
                if (blockParentMove == false)
                {
                    parent.MoveMainWindow(this.Location.X, this.Location.Y, this);
                }
                else
                {
                    blockParentMove = false;
                }
            }
        }

        /// <summary>
        /// Works as FLIM_window's track boxes: a checked track becomes the selected one, and the
        /// last enabled track cannot be removed. An unchecked track also loses its pixel.
        /// </summary>
        private void cbTrack_CheckedChanged(object sender, EventArgs e)
        {
            int i = Array.IndexOf(cbTracks, sender);
            if (cbTracks[i].Checked)
            {
                if (cbTrackEvent[i])
                {
                    NGraphs++;
                    rbTracks[i].Enabled = true;
                    rbTracks[i].Checked = true;
                    parent.force_redraw = true;
                    parent.SendUpdateBitmapSettings();
                }
                else
                {
                    cbTrackEvent[i] = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
                    NGraphs--;
                    rbTracks[i].Enabled = false;
                    counter[i] = 0;

                    // Selection passes to the lowest-numbered track still enabled.
                    RadioButton next = Array.Find(rbTracks, rb => rb.Enabled);
                    if (next != null)
                        next.Checked = true;
                    parent.force_redraw = true;
                    parent.SendUpdateBitmapSettings();
                }
                else
                {
                    cbTrackEvent[i] = false;
                    cbTracks[i].Checked = true;
                }
            }
        }

        private void rbTrack_CheckedChanged(object sender, EventArgs e)
        {
            RadioButton rb = (RadioButton)sender;
            if (rb.Checked)
            {
                activeGraph = Array.IndexOf(rbTracks, rb);
            }
        }
    }
}
