/*
 * Plots FLIM counts per gate for up to six series on a ZedGraph pane and manages which of six
 * tracks are enabled (checkboxes) and which one is selected (radio buttons). Track changes are
 * passed to the owning HermesView by setting its force_redraw flag and calling
 * SendUpdateBitmapSettings. Update_Graph either rebuilds the curves or, with Accumulate checked,
 * adds new Y values into the existing points. The checkbox handlers keep at least one track
 * enabled by re-checking the last one, and per-track event flags make the handler skip that
 * re-check's own event. parent must be set before the form loads, moves or resizes, because those
 * handlers dereference it.
 */
using System;
using System.Windows.Forms;
using ZedGraph;

namespace HermesView
{
    public partial class FLIM_window : Form
    {
        #region Private declarations

        /// <summary>
        /// Curve i here is the curve built from flimdata[i] in Update_Graph. The array has six
        /// slots, so more than six series would overflow it.
        /// </summary>
        private LineItem[] myCurve = new LineItem[6];

        #endregion

        #region Public declarations

        /// <summary>
        /// Load, Resize and Move all use this reference, so it must be assigned before the form is
        /// shown.
        /// </summary>
        public HermesView parent;
        public double zoom = 1.0;
        public int[] pixelx = new int[6];
        public int[] pixely = new int[6];
        /// <summary>
        /// Entry k follows checkbox k+1: set when that track is enabled and cleared when it is
        /// disabled.
        /// </summary>
        public bool[] lineIsActive = new bool[6];
        /// <summary>
        /// One-shot flag: when true, the next docked Move event does not move the main window and
        /// clears the flag.
        /// </summary>
        public bool blockParentMove;
        /// <summary>
        /// Count of enabled tracks. It rises on each accepted check and falls only while it is
        /// above 1, so an uncheck can never take it below 1.
        /// </summary>
        public int NGraphs = 0;
        /// <summary>
        /// Zero-based index of the selected track radio button, so rbTrack1 gives 0 and rbTrack6
        /// gives 5.
        /// </summary>
        public int activeGraph;

        /// <summary>
        /// When false, the next CheckedChanged that finds its box checked only resets the flag. The
        /// handlers clear it just before re-checking a box the user tried to uncheck.
        /// </summary>
        public bool cbTrack1Event = true;
        public bool cbTrack2Event = true;
        public bool cbTrack3Event = true;
        public bool cbTrack4Event = true;
        public bool cbTrack5Event = true;
        public bool cbTrack6Event = true;


        #endregion

        #region ------------------ subroutines ------------------  

        public FLIM_window()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets only the graph's size. The next Resize event overrides it with the size derived
        /// from the client area.
        /// </summary>
        public void SetGraphBound(int width, int height)
        {
            graph.Width = width;
            graph.Height = height;
        }

        private void graph_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Puts the graph at (10, 40) with a 10-pixel margin on each side and 60 pixels taken off
        /// the height. For the 999x484 client area this gives 979x424.
        /// </summary>
        private void FLIM_window_Resize(object sender, EventArgs e)
        {
            this.graph.Location = new System.Drawing.Point(10, 80 - 40);
            this.graph.Size = new System.Drawing.Size(this.ClientRectangle.Width - 20, this.ClientRectangle.Height - 60);

            // Every resize, including the one forced from Load, notifies the parent window.
            parent.SendUpdateBitmapSettings();
        }


        /// <summary>
        /// Sets titles, grids and legend, shows hovered point values with three decimals, and calls
        /// AxisChange so the scales fit the current data. It then runs the resize logic by hand so
        /// the graph layout and the parent notification happen once before any user resize.
        /// </summary>
        private void FLIM_window_Load(object sender, EventArgs e)
        {
            GraphPane pane = graph.GraphPane;

            pane.Title.Text = "FLIM mode  - counts per gate";
            pane.XAxis.Title.Text = "Time (ns)";

            pane.YAxis.MajorGrid.IsVisible = true;
            pane.XAxis.MajorGrid.IsVisible = true;
            pane.YAxis.Title.Text = "Counts (a.u.)";

            pane.Legend.IsVisible = true;
            pane.Legend.Border.IsVisible = false;

            graph.IsShowPointValues = true;
            graph.PointValueFormat = "0.000";

            // Layout the graph with the current size
            graph.AxisChange();

            FLIM_window_Resize(this, null);
        }

        /// <summary>
        /// flimdata[i] becomes series i, labelled pixel[i] and drawn in ColorList[i], so pixel and
        /// ColorList need at least flimdata.Length entries. reset_graph zeros the old Y values and
        /// also forces the pane to be cleared below.
        /// </summary>
        public void Update_Graph(PointPairList[] flimdata, string[] pixel, System.Drawing.Color[] ColorList, bool reset_graph)
        {
            if (reset_graph == true)
            {
                // Indexes myCurve by pane position, so this relies on myCurve[i] being the i-th
                // curve added last time.
                for (int i = 0; i < graph.GraphPane.CurveList.Count; i++)
                {
                    for (int j = 0; j < myCurve[i].Points.Count; j++)
                    {
                        myCurve[i].Points[j].Y = 0.0;
                    }
                }
            }

            // Without Accumulate every call starts from an empty pane. With it the curves stay and
            // are summed below, unless the number of series has changed.
            if ((cbAccumulate.Checked == false) || (reset_graph == true) || (graph.GraphPane.CurveList.Count != flimdata.Length))
            {
                graph.GraphPane.CurveList.Clear();
            }

            for (int i = 0; i < flimdata.Length; i++)
            {
                // After a clear the count stays below flimdata.Length until the last series is
                // added, so every series is added. The else branch runs only when Accumulate kept
                // a pane whose curve count matches.
                if (graph.GraphPane.CurveList.Count != flimdata.Length)
                {
                    // AddCurve returns the new LineItem. It is kept so later calls can sum into
                    // its points.
                    myCurve[i] = graph.GraphPane.AddCurve(pixel[i], flimdata[i], ColorList[i], SymbolType.Circle);
                }
                else
                {
                    // Only the label is refreshed; the points stay and take the new counts.
                    myCurve[i].Label.Text = pixel[i];

                    // Loops over the existing curve's points and reads flimdata[i][j], so each new
                    // series needs at least as many points. Example: a stored Y of 5 plus a new Y
                    // of 3 gives 8.
                    for (int j = 0; j < myCurve[i].Points.Count; j++)
                    {
                        myCurve[i].Points[j].Y = (myCurve[i].Points[j].Y + flimdata[i][j].Y);
                    }

                }
                // Styling is reapplied on every call, for both new and reused curves.
                myCurve[i].Line.Width = 3f;
                myCurve[i].Line.Style = System.Drawing.Drawing2D.DashStyle.Dot;
                myCurve[i].Symbol.Size = 5f;
                myCurve[i].Symbol.Fill = new Fill(ColorList[i]);

            }

            // Rescales the axes to the new or summed values before Refresh repaints.
            graph.AxisChange();
            graph.Refresh();
            return;
        }

        #endregion

        private void label1_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Acts only on the button that became checked, so the event fired by the partner losing
        /// its check changes nothing. Switches the Y axis to linear and rescales.
        /// </summary>
        private void rbLinear_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLinear.Checked)
            {
                rbLog.Checked = false;
                graph.GraphPane.YAxis.Type = AxisType.Linear;
                graph.AxisChange();
                graph.Refresh();
            }
        }

        /// <summary>
        /// Mirror of the linear handler: switches the Y axis to logarithmic when this button
        /// becomes checked.
        /// </summary>
        private void rbLog_CheckedChanged(object sender, EventArgs e)
        {
            if (rbLog.Checked)
            {
                rbLinear.Checked = false;
                graph.GraphPane.YAxis.Type = AxisType.Log;
                graph.AxisChange();
                graph.Refresh();
            }
        }

        /// <summary>
        /// While the parent's docked box is checked, moving this window asks the parent to move the
        /// main window too, unless blockParentMove asks for one move to be skipped.
        /// </summary>
        private void FLIM_window_Move(object sender, EventArgs e)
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

        private void cbTrack1_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack1.Checked)
            {
                if (cbTrack1Event == true)
                {
                    NGraphs++;
                    rbTrack1.Enabled = true;
                    // The radio buttons share panel1, so checking this one unchecks whichever was
                    // selected and updates activeGraph through its handler.
                    rbTrack1.Checked = true;
                    lineIsActive[0] = true;
                    parent.force_redraw = true;
                    parent.SendUpdateBitmapSettings();
                }
                else
                {
                    cbTrack1Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
                    NGraphs--;
                    rbTrack1.Enabled = false;
                    lineIsActive[0] = false;
                    parent.force_redraw = true;

                    if (rbTrack2.Enabled == true)
                    {
                        rbTrack2.Checked = true;
                    }
                    else if (rbTrack3.Enabled == true)
                    {
                        rbTrack3.Checked = true;
                    }
                    else if (rbTrack4.Enabled == true)
                    {
                        rbTrack4.Checked = true;
                    }
                    else if (rbTrack5.Enabled == true)
                    {
                        rbTrack5.Checked = true;
                    }
                    else if (rbTrack6.Enabled == true)
                    {
                        rbTrack6.Checked = true;
                    }
                    parent.force_redraw = true;
                    parent.SendUpdateBitmapSettings();
                }
                else
                {
                    // The flag must be cleared before the box is re-checked: setting Checked
                    // raises this handler again at once, and without the flag that event would
                    // count the track a second time.
                    cbTrack1Event = false;
                    cbTrack1.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same logic as track 1 for track 2 (line index 1). On uncheck the selection falls to the
        /// first enabled track among 1, 3, 4, 5, 6.
        /// </summary>
        private void cbTrack2_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack2.Checked)
            {
                if (cbTrack2Event == true)
                {
					NGraphs++;
					rbTrack2.Enabled = true;
					rbTrack2.Checked = true;
					lineIsActive[1] = true;
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
                    cbTrack2Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
					NGraphs--;
					rbTrack2.Enabled = false;
					lineIsActive[1] = false;
					parent.force_redraw = true;

					if (rbTrack1.Enabled == true)
					{
						rbTrack1.Checked = true;
					}
					else if (rbTrack3.Enabled == true)
					{
						rbTrack3.Checked = true;
					}
					else if (rbTrack4.Enabled == true)
					{
						rbTrack4.Checked = true;
					}
					else if (rbTrack5.Enabled == true)
					{
						rbTrack5.Checked = true;
					}
					else if (rbTrack6.Enabled == true)
					{
						rbTrack6.Checked = true;
					}
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
					cbTrack2Event = false;
					cbTrack2.Checked = true;
				}
            }
        }

        /// <summary>
        /// Same logic for track 3 (line index 2). The fallback order is tracks 1, 2, 4, 5, 6.
        /// </summary>
        private void cbTrack3_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack3.Checked)
            {
                if (cbTrack3Event == true)
                {
					NGraphs++;
					rbTrack3.Enabled = true;
					rbTrack3.Checked = true;
					lineIsActive[2] = true;
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
                    cbTrack3Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
                    NGraphs--;
                    rbTrack3.Enabled = false;
                    lineIsActive[2] = false;
                    parent.force_redraw = true;

                    if (rbTrack1.Enabled == true)
                    {
                        rbTrack1.Checked = true;
                    }
                    else if (rbTrack2.Enabled == true)
                    {
                        rbTrack2.Checked = true;
                    }
                    else if (rbTrack4.Enabled == true)
                    {
                        rbTrack4.Checked = true;
                    }
                    else if (rbTrack5.Enabled == true)
                    {
                        rbTrack5.Checked = true;
                    }
                    else if (rbTrack6.Enabled == true)
                    {
                        rbTrack6.Checked = true;
                    }
                    parent.force_redraw = true;
                    parent.SendUpdateBitmapSettings();
                }
                else
                {
                    cbTrack3Event = false;
                    cbTrack3.Checked = true;
                }
            }
        }

        /// <summary>
        /// Same logic for track 4 (line index 3). The fallback order is tracks 1, 2, 3, 5, 6.
        /// </summary>
        private void cbTrack4_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack4.Checked)
            {
                if (cbTrack4Event == true)
                {
					NGraphs++;
					rbTrack4.Enabled = true;
					rbTrack4.Checked = true;
					lineIsActive[3] = true;
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
                    cbTrack4Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
					NGraphs--;
					rbTrack4.Enabled = false;
					lineIsActive[3] = false;
					parent.force_redraw = true;

					if (rbTrack1.Enabled == true)
					{
						rbTrack1.Checked = true;
					}
					else if (rbTrack2.Enabled == true)
					{
						rbTrack2.Checked = true;
					}
					else if (rbTrack3.Enabled == true)
					{
						rbTrack3.Checked = true;
					}
					else if (rbTrack5.Enabled == true)
					{
						rbTrack5.Checked = true;
					}
					else if (rbTrack6.Enabled == true)
					{
						rbTrack6.Checked = true;
					}
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
					cbTrack4Event = false;
					cbTrack4.Checked = true;
				}
            }
        }

        /// <summary>
        /// Same logic for track 5 (line index 4). The fallback order is tracks 1, 2, 3, 4, 6.
        /// </summary>
        private void cbTrack5_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack5.Checked)
            {
                if (cbTrack5Event == true)
                {
					NGraphs++;
					rbTrack5.Enabled = true;
					rbTrack5.Checked = true;
					lineIsActive[4] = true;
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
                    cbTrack5Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
					NGraphs--;
					rbTrack5.Enabled = false;
					lineIsActive[4] = false;
					parent.force_redraw = true;

					if (rbTrack1.Enabled == true)
					{
						rbTrack1.Checked = true;
					}
					else if (rbTrack2.Enabled == true)
					{
						rbTrack2.Checked = true;
					}
					else if (rbTrack3.Enabled == true)
					{
						rbTrack3.Checked = true;
					}
					else if (rbTrack4.Enabled == true)
					{
						rbTrack4.Checked = true;
					}
					else if (rbTrack6.Enabled == true)
					{
						rbTrack6.Checked = true;
					}
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
					cbTrack5Event = false;
					cbTrack5.Checked = true;
				}
            }

        }

        /// <summary>
        /// Same logic for track 6 (line index 5). The fallback order is tracks 1 to 5.
        /// </summary>
        private void cbTrack6_CheckedChanged(object sender, EventArgs e)
        {
            if (cbTrack6.Checked)
            {
                if (cbTrack6Event == true)
                {
					NGraphs++;
					rbTrack6.Enabled = true;
					rbTrack6.Checked = true;
					lineIsActive[5] = true;
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
                    cbTrack6Event = true;
                }
            }
            else
            {
                if (NGraphs > 1)
                {
					NGraphs--;
					rbTrack6.Enabled = false;
					lineIsActive[5] = false;
					parent.force_redraw = true;

					if (rbTrack1.Enabled == true)
					{
						rbTrack1.Checked = true;
					}
					else if (rbTrack2.Enabled == true)
					{
						rbTrack2.Checked = true;
					}
					else if (rbTrack3.Enabled == true)
					{
						rbTrack3.Checked = true;
					}
					else if (rbTrack4.Enabled == true)
					{
						rbTrack4.Checked = true;
					}
					else if (rbTrack5.Enabled == true)
					{
						rbTrack5.Checked = true;
					}
					parent.force_redraw = true;
					parent.SendUpdateBitmapSettings();
				}
                else
                {
					cbTrack6Event = false;
					cbTrack6.Checked = true;
				}
			}
        }

        /// <summary>
        /// Acts only on check, so the unchecked event from the radio button that lost the selection
        /// does not overwrite activeGraph.
        /// </summary>
        private void rbTrack1_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack1.Checked)
            {
                activeGraph = 0;
            }
        }

        /// <summary>
        /// Track 2 maps to activeGraph 1.
        /// </summary>
        private void rbTrack2_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack2.Checked)
            {
                activeGraph = 1;
            }
        }

        /// <summary>
        /// Track 3 maps to activeGraph 2.
        /// </summary>
        private void rbTrack3_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack3.Checked)
            {
                activeGraph = 2;
            }
        }

        /// <summary>
        /// Track 4 maps to activeGraph 3.
        /// </summary>
        private void rbTrack4_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack4.Checked)
            {
                activeGraph = 3;
            }
        }

        /// <summary>
        /// Track 5 maps to activeGraph 4.
        /// </summary>
        private void rbTrack5_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack5.Checked)
            {
                activeGraph = 4;
            }
        }

        /// <summary>
        /// Track 6 maps to activeGraph 5.
        /// </summary>
        private void rbTrack6_CheckedChanged(object sender, EventArgs e)
        {
            if (rbTrack6.Checked)
            {
                activeGraph = 5;
            }
        }

        /// <summary>
        /// Changes nothing on this form; it only sets the parent's force_redraw flag and leaves the
        /// rest to the parent.
        /// </summary>
        private void bReset_Click(object sender, EventArgs e)
        {
            parent.force_redraw = true;
        }
    }
}
