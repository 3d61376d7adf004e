/*
 * Shows one counter's 32-column pixel image, zoomed, in a resizable tool window, with a vertical
 * slider driving a colour-bar preview and two boxes for the display range. The parent HermesView
 * holds the data and settings. Slider, box, resize and click events call
 * parent.SendUpdateBitmapSettings, and the public setters let the image and range values be pushed
 * back in. Mouse positions are turned into sensor pixels using the parent's half-array, subarray,
 * flip and rotation settings, to show a pixel's count as a tooltip or to pin a FLIM or
 * counts-over-time graph to it. The zoom chosen by Set_Autozoom is shared by this mapping and by
 * the marker drawing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace HermesView
{
    public partial class Counter_Window : Form
    {
        /// <summary>
        /// Must be set before any event fires, since every handler and Set_Autozoom read the
        /// parent's checkboxes, state and buffers through it with no null check.
        /// </summary>
        public HermesView parent;

        private ToolTip toolTip1 = new ToolTip();

        /// <summary>
        /// Builds the LUT image shown in pbLUT from the slider value.
        /// </summary>
        private ColorBar cb;

        /// <summary>
        /// Selects which list the tooltip reads (l2, l3, or l for any other value), and is written
        /// into countsTime.counter on a click to bind a graph to this window.
        /// </summary>
        public int counter_number;

        /// <summary>
        /// Screen pixels per sensor pixel, used both to size the image and to turn mouse positions
        /// into cells. It stays 14 until Set_Autozoom first runs, which never sets it below 1.
        /// </summary>
        public int zoom = 14;
        /// <summary>
        /// Marker cell per graph, in screen cells, with six slots indexed by activeGraph. A value
        /// of -1 means no click yet, which picture_Paint replaces with a default corner.
        /// </summary>
        public int[] markxGraph = new int[] { -1, -1, -1, -1, -1, -1 };
        public int[] markyGraph = new int[] { -1, -1, -1, -1, -1, -1 };
        System.Drawing.Pen pen;
        /// <summary>
        /// Marker colour per graph slot; all six are blue.
        /// </summary>
        public System.Drawing.Color[] ColorList = { Color.Blue, Color.Blue, Color.Blue, Color.Blue, Color.Blue, Color.Blue };

        public bool blockParentMove = false;

        public Counter_Window()
        {
            InitializeComponent();

            cb = new ColorBar();
            // 150 matches the slider's designer value, so the preview agrees with trackBar1 before
            // any ValueChanged fires.
            cb.UpdateColorBar(150);

            pbLUT.BackgroundImage = cb.LUT;
        }

        public void SetBitmapData(Image imageData)
        {
            picture.Image = imageData;
        }

        public void PictureInvalidate()
        {
            picture.Invalidate();
        }
        /// <summary>
        /// Refresh repaints at once, while PictureInvalidate only queues a paint.
        /// </summary>
        public void PictureRefresh()
        {
            picture.Refresh();
        }

        public void SetPictureBound(int width, int height)
        {
            picture.Width = width;
            picture.Height = height;
        }

        /// <summary>
        /// The box accepts 0 to 65535, and NumericUpDown throws ArgumentOutOfRangeException outside
        /// that range. Setting Value raises ValueChanged, which sends an update unless
        /// parent.disableEvents is set.
        /// </summary>
        public void SetMinLabel(int min)
        {
            udMinValue.Value = min;
        }

        public void SetMaxLabel(int max)
        {
            udMaxValue.Value = max;
        }

        /// <summary>
        /// Scroll comes only from the user moving the slider.
        /// </summary>
        private void trackBar1_Scroll(object sender, EventArgs e)
        {
            parent.SendUpdateBitmapSettings();
        }

        /// <summary>
        /// The colour bar follows every change of the slider, also one made in code such as Reset
        /// BW Level, which raises no Scroll event.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, EventArgs e)
        {
            cb.UpdateColorBar(trackBar1.Value);
            pbLUT.BackgroundImage = cb.LUT;
            pbLUT.Refresh();
        }

        /// <summary>
        /// Slider value, from 50 to 250.
        /// </summary>
        public int GetGammaValue()
        {
            return trackBar1.Value;
        }
        public int GetMinValue()
        {
            return (int)udMinValue.Value;
        }
        public int GetMaxValue()
        {
            return (int)udMaxValue.Value;
        }

        public int GetZoom()
        {
            return zoom;
        }

        private void udMaxValue_ValueChanged(object sender, EventArgs e)
        {
            if (!parent.disableEvents)
                parent.SendUpdateBitmapSettings();
        }

        private void udMinValue_ValueChanged(object sender, EventArgs e)
        {
            if (!parent.disableEvents)
                parent.SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Shows the count of the sensor pixel under the pointer as a tooltip, only in the
        /// Idle_afterLive, Display and Idle_afterFLIMLive states. The pixel is found as a flat
        /// index into a 32-column array from the cell under the pointer.
        /// </summary>
        private void picture_MouseMove(object sender, MouseEventArgs e)
        {
            // Room for one averaged frame of up to 32 by 64 pixels in FLIM mode.
            int[] buf2048 = new int[2048];

            int index = 0;
            // Rows are 32 in half-array mode, 64 otherwise, or udRows when a subarray is chosen;
            // columns are always 32.
            int Cmin = 1, Cmax = 32, Rmin = 1, Rmax = parent.cbHalfArray.Checked ? 32 : 64, temp;
            int arrayFirstCol = 1, arrayFirstRow = 1;
            int maxCam = (parent.cbHalfArray.Checked ? 32 : 64);
            int arrayLastCol = 32;

            bool vFlip, hFlip, rotation;

            vFlip = parent.cbFlipVertical.Checked;
            // hFlip is true when cbFlipHoriz is unchecked, and rotation is true when
            // parent.rotation is false. Every branch below uses these inverted flags.
            hFlip = !parent.cbFlipHoriz.Checked;
            rotation = !parent.rotation;

            if (parent.cbSubarray.Checked)
            {
                Rmax = (int)parent.udRows.Value;
                maxCam = (int)parent.udRows.Value;
            }


            if ((hFlip) && (!rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
            if ((vFlip) && (!rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

            if ((vFlip) && (rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
            if ((hFlip) && (rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

            if ((parent.State != GUIState.Idle_afterLive) && (parent.State != GUIState.Display) &&
                (parent.State != GUIState.Idle_afterFLIMLive))
            {
                toolTip1.SetToolTip(picture, "");
            }
            else
            {
                if (rotation == false)
                {

                    // Clears the tooltip when the cell lies outside the 32 columns or the Rmax
                    // rows. Integer division turns the pointer position into a cell, so zoom must
                    // be the value the image was drawn at.
                    if ((e.X / zoom < (Cmin - 1)) || (e.X / zoom > (Cmax - 1)) || (e.Y / zoom < (Rmin - 1)) || (e.Y / zoom > (Rmax - 1))) { toolTip1.SetToolTip(picture, ""); }

                    else
                    {
                        // Cell column c = X/zoom and row r = Y/zoom give index c + 32*r, since the
                        // arrayFirstCol and arrayFirstRow values of 1 cancel the +1. For example,
                        // zoom 14 with X=30 and Y=45 gives c=2, r=3 and index 98. A horizontal
                        // flip reads column 31-c, and a vertical flip reads row maxCam-1-r.
                        if ((vFlip == false) && (hFlip == false))
                            index = ((e.X / zoom) - arrayFirstCol + 1) + ((arrayLastCol - arrayFirstCol + 1) * ((e.Y / zoom) - arrayFirstRow + 1));

                        else if ((vFlip == false) && hFlip)
                            index = (32 - (e.X / zoom) - arrayFirstCol) + ((arrayLastCol - arrayFirstCol + 1) * ((e.Y / zoom) - arrayFirstRow + 1));

                        else if (vFlip && (hFlip == false))
                            index = ((e.X / zoom) - arrayFirstCol + 1) + ((arrayLastCol - arrayFirstCol + 1) * (maxCam - (e.Y / zoom) - arrayFirstRow));

                        else index = (32 - (e.X / zoom) - arrayFirstCol) + ((arrayLastCol - arrayFirstCol + 1) * (maxCam - (e.Y / zoom) - arrayFirstRow));
                    }
                }
                else
                {
                    // In the turned layout the rows run along X, so X/zoom must lie in
                    // maxCam-Rmax..maxCam-Rmin, which with the full range is 0..maxCam-1. Y/zoom
                    // must lie within the 32 columns.
                    if ((e.X / zoom < (maxCam - Rmax)) || (e.X / zoom > (maxCam - Rmin)) || (e.Y / zoom < (Cmin - 1)) || (e.Y / zoom > (Cmax - 1))) { toolTip1.SetToolTip(picture, ""); }
                    else
                    {
                        // X now selects the row and Y the column. Unflipped with maxCam 64, zoom
                        // 10, X=25 and Y=57, the cell is (2, 5), so the row is 64-1-2 = 61 and the
                        // index is 32*61+5 = 1957. The flip cases use row c or column 31-Y/zoom
                        // instead.
                        if ((vFlip == false) && (hFlip == false))
                            index = ((arrayLastCol - arrayFirstCol + 1) * (maxCam - (e.X / zoom) - arrayFirstRow)) + ((e.Y / zoom) - arrayFirstCol + 1);

                        else if ((vFlip == false) && hFlip)
                            index = ((arrayLastCol - arrayFirstCol + 1) * ((e.X / zoom) - arrayFirstRow + 1)) + ((e.Y / zoom) - arrayFirstCol + 1);

                        else if (vFlip && (hFlip == false))
                            index = ((arrayLastCol - arrayFirstCol + 1) * (maxCam - (e.X / zoom) - arrayFirstRow)) + (32 - (e.Y / zoom) - arrayFirstCol);

                        else
                            index = ((arrayLastCol - arrayFirstCol + 1) * ((e.X / zoom) - arrayFirstRow + 1)) + (32 - (e.Y / zoom) - arrayFirstCol);
                    }
                }

                // Live view reads the latest frame. For counters 2 and 3, an
                // ArgumentOutOfRangeException leaves the tooltip as it was.
                if (parent.State == GUIState.Idle_afterLive)
                {
                    switch (counter_number)
                    {
                        case 2:
                            try
                            {
                                toolTip1.SetToolTip(picture, parent.bp.liveb.l2[index].ToString());
                            }
                            catch (ArgumentOutOfRangeException) { }
                            break;
                        case 3:
                            try
                            {
                                toolTip1.SetToolTip(picture, parent.bp.liveb.l3[index].ToString());
                            }
                            catch (ArgumentOutOfRangeException) { }
                            break;
                        default:
                            toolTip1.SetToolTip(picture, parent.bp.liveb.l[index].ToString());
                            break;

                    }
                }
                else if (parent.State == GUIState.Display)
                {
                    switch (counter_number)
                    {
                        case 2:
                            try
                            {
                                // Display mode reads the frame currently selected by
                                // bufl.rep.curr_idx.
                                toolTip1.SetToolTip(picture, parent.bp.bufl.l2[(int)parent.bp.bufl.rep.curr_idx][index].ToString());
                            }
                            catch (ArgumentOutOfRangeException) { }
                            break;
                        case 3:
                            try
                            {
                                toolTip1.SetToolTip(picture, parent.bp.bufl.l3[(int)parent.bp.bufl.rep.curr_idx][index].ToString());
                            }
                            catch (ArgumentOutOfRangeException) { }
                            break;
                        default:
                            toolTip1.SetToolTip(picture, parent.bp.bufl.l[(int)parent.bp.bufl.rep.curr_idx][index].ToString());
                            break;

                    }
                }
                else if (parent.State == GUIState.Idle_afterFLIMLive)
                {
                    // FLIM live shows each pixel's mean over all stored frames, using integer
                    // division: frames holding 10, 11 and 13 give 34/3 = 11. The whole frame is
                    // averaged again on every mouse move.
                    for (int i = 0; i < parent.bp.bufl.l[0].Length; i++)
                    {
                        for (int j = 0; j < parent.bp.bufl.l.Count; j++)
                        {
                            buf2048[i] += parent.bp.bufl.l[j][i];
                        }
                        buf2048[i] = buf2048[i] / parent.bp.bufl.l.Count;
                    }

                    toolTip1.SetToolTip(picture, buf2048[index].ToString());
                }
                else
                {
                    toolTip1.SetToolTip(picture, "");
                }
            }
            // Repaints the image synchronously on every mouse move.
            picture.Refresh();
        }

        public void Counter_Window_Resize(object sender, EventArgs e)
        {
            Set_Autozoom();
        }

        /// <summary>
        /// Picks the largest whole zoom at which the image fits the window, places the image, then
        /// informs the parent. In one layout the image is pictureHeight cells wide and 32 tall; in
        /// the other it is 32 wide and pictureHeight tall.
        /// </summary>
        public void Set_Autozoom()
        {
            int leftBorder, topBorder;
           // 64 by 64 for the full array and 32 by 32 for half array; a subarray takes its row
           // count from udRows.
           int pictureWidth = 64, pictureHeight = 64;

            if (parent.cbHalfArray.Checked) { pictureWidth = 32; pictureHeight = 32; }
            if (parent.cbSubarray.Checked) { pictureHeight = (int)parent.udRows.Value; }

            if (parent.rotation == false)
            {
             // The factors of 14 cancel under integer division, so this tests whether
             // min((Width-119)/pictureHeight, (Height-75)/32) is above 0 after the window's fixed
             // margins are taken off.
             if (Math.Min(14 * (this.Width - 119) / (14 * (pictureHeight)), 14 * (this.Height - 75) / (14 * 32)) > 0)
             {
                 // For a window 999 by 484 pixels with 64 rows, (999-119)/64 = 13 and (484-75)/32
                 // = 12, so zoom becomes 12 and the image is 768 by 384.
                 zoom = Math.Min(14 * (this.Width - 119) / (14 * pictureHeight), 14 * (this.Height - 75) / 448);
                 // Centres the image in the group box to the right of the 72-pixel strip holding
                 // the slider and value boxes, keeping at least 20 pixels of gap. topBorder
                 // centres it vertically below a 12-pixel top offset.
                 leftBorder = (gbLUT.Width - 72 - (14 * pictureWidth / 14) * zoom) / 2;
                 if (leftBorder < 20) leftBorder = 20;
                 topBorder = (gbLUT.Height - 12 - (32) * zoom) / 2;
                 picture.SetBounds(72 + leftBorder, 12 + topBorder, (14 * pictureHeight / 14) * zoom, (32) * zoom);
             }
             else
                 zoom = 1;
            }
            else
            {
                if (Math.Min(14 * (this.Width - 119) / (14 * 32), 14 * (this.Height - 75) / (14 * pictureHeight)) > 0)
                {
                    // Turned layout, with 32 columns across and pictureHeight rows down. For 999
                    // by 484 with 64 rows, min(880/32, 409/64) = min(27, 6) = 6.
                    zoom = Math.Min(14 * (this.Width - 119) / (14 * 32), 14 * (this.Height - 75) / (14 * pictureHeight));

                    leftBorder = (gbLUT.Width - 72 - (32) * zoom) / 2;

                    topBorder = (gbLUT.Height - 12 - (14 * pictureWidth / 14) * zoom) / 2;
                    if (topBorder < 20) topBorder = 20;

                    picture.SetBounds(72 + leftBorder, 12 + topBorder, (32) * zoom, (14 * pictureHeight / 14) * zoom);
                }
                else
                    zoom = 1;
            }
            // Runs after every resize, including when zoom fell back to 1 and the image bounds
            // were left unchanged.
            parent.SendUpdateBitmapSettings();
        }

        /// <summary>
        /// Pins the active graph of the open FLIM and counts-over-time windows to the clicked
        /// sensor pixel. It uses the same cell mapping as picture_MouseMove, but stores the column
        /// in pixelx and the row in pixely instead of a flat index. The clicked screen cell is kept
        /// in markxGraph and markyGraph for picture_Paint.
        /// </summary>
        public void picture_MouseClick(object sender, MouseEventArgs e)
        {
            int temp;
            int Cmin = 1, Cmax = 32, Rmin = 1, Rmax = parent.cbHalfArray.Checked ? 32 : 64;
            int arrayFirstCol = 1, arrayFirstRow = 1;
            int maxCam = (parent.cbHalfArray.Checked ? 32 : 64);
            bool vFlip, hFlip, rotation;
            int activeGraph;

            vFlip = parent.cbFlipVertical.Checked;
            hFlip = !parent.cbFlipHoriz.Checked;
            rotation = !parent.rotation;

            if (parent.cbSubarray.Checked)
            {
                Rmax = (int)parent.udRows.Value;
                maxCam = (int)parent.udRows.Value;
            }

            // Each graph window is handled only when it exists; with both open, one click moves
            // the active graph of each.
            if (parent.flim != null)
            {
                activeGraph = parent.flim.activeGraph;

                if ((hFlip) && (!rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
                if ((vFlip) && (!rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

                if ((vFlip) && (rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
                if ((hFlip) && (rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

                if (rotation == false)
                {
                    // Unflipped, a click on cell (c, r) stores pixelx = c and pixely = r. A
                    // horizontal flip stores 31-c, and a vertical flip stores maxCam-1-r. A click
                    // outside the image leaves pixelx and pixely unchanged.
                    if (e.X / zoom >= Cmin - 1 && e.X / zoom <= Cmax - 1 &&
                        e.Y / zoom >= Rmin - 1 && e.Y / zoom <= Rmax - 1)
                    {
                        if ((vFlip == false) && (hFlip == false))
                        {
                            parent.flim.pixelx[activeGraph] = (e.X / zoom) - arrayFirstCol + 1;
                            parent.flim.pixely[activeGraph] = (e.Y / zoom) - arrayFirstRow + 1;
                        }
                        else if ((vFlip == false) && hFlip)
                        {
                            parent.flim.pixelx[activeGraph] = (32 - (e.X / zoom) - arrayFirstCol);
                            parent.flim.pixely[activeGraph] = (e.Y / zoom) - arrayFirstRow + 1;
                        }
                        else if (vFlip && (hFlip == false))
                        {
                            parent.flim.pixelx[activeGraph] = (e.X / zoom) - arrayFirstCol + 1;
                            parent.flim.pixely[activeGraph] = maxCam - (e.Y / zoom) - arrayFirstRow;
                        }
                        else
                        {
                            parent.flim.pixelx[activeGraph] = (32 - (e.X / zoom) - arrayFirstCol);
                            parent.flim.pixely[activeGraph] = maxCam - (e.Y / zoom) - arrayFirstRow;
                        }
                    }
                }
                else
                {
                    // Turned layout: the row comes from X and the column from Y. For example,
                    // unflipped with maxCam 64, cell (2, 5) gives pixely 61 and pixelx 5.
                    if (e.X / zoom >= maxCam - (Rmax) &&
                        e.X / zoom <= maxCam - (Rmin) &&
                        e.Y / zoom >= Cmin - 1 && e.Y / zoom <= Cmax - 1)
                    {
                        if ((vFlip == false) && (hFlip == false))
                        {
                            parent.flim.pixely[activeGraph] = maxCam - (e.X / zoom) - arrayFirstRow;
                            parent.flim.pixelx[activeGraph] = (e.Y / zoom) - arrayFirstCol + 1;
                        }
                        else if ((vFlip == false) && hFlip)
                        {
                            parent.flim.pixely[activeGraph] = (e.X / zoom) - arrayFirstRow + 1;
                            parent.flim.pixelx[activeGraph] = (e.Y / zoom) - arrayFirstCol + 1;
                        }
                        else if (vFlip && (hFlip == false))
                        {
                            parent.flim.pixely[activeGraph] = maxCam - (e.X / zoom) - arrayFirstRow;
                            parent.flim.pixelx[activeGraph] = (32 - (e.Y / zoom) - arrayFirstCol);
                        }
                        else
                        {
                            parent.flim.pixely[activeGraph] = (e.X / zoom) - arrayFirstRow + 1;
                            parent.flim.pixelx[activeGraph] = (32 - (e.Y / zoom) - arrayFirstCol);
                        }
                    }
                }
                // force_redraw and the update are issued on every click, and the marker is taken
                // from the cell even when the click fell outside the image.
                parent.force_redraw = true;
                parent.SendUpdateBitmapSettings();
                // Markers hold screen cells, not sensor pixels, so picture_Paint multiplies them
                // by the current zoom without undoing any flip.
                markxGraph[activeGraph] = (e.X / zoom);
                markyGraph[activeGraph] = (e.Y / zoom);
            }

            if (parent.countsTime != null)
            {
                activeGraph = parent.countsTime.activeGraph;


                if ((hFlip) && (!rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
                if ((vFlip) && (!rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

                if ((vFlip) && (rotation)) { temp = Cmin; Cmin = 32 + 1 - Cmax; Cmax = 32 + 1 - temp; }
                if ((hFlip) && (rotation)) { temp = Rmin; Rmin = maxCam + 1 - Rmax; Rmax = maxCam + 1 - temp; }

                if (rotation == false)
                {
                    if (e.X / zoom >= Cmin - 1 && e.X / zoom <= Cmax - 1 &&
                        e.Y / zoom >= Rmin - 1 && e.Y / zoom <= Rmax - 1)
                    {
                        if ((vFlip == false) && (hFlip == false))
                        {
                            parent.countsTime.pixelx[activeGraph] = (e.X / zoom) - arrayFirstCol + 1;
                            parent.countsTime.pixely[activeGraph] = (e.Y / zoom) - arrayFirstRow + 1;
                        }
                        else if ((vFlip == false) && hFlip)
                        {
                            parent.countsTime.pixelx[activeGraph] = (32 - (e.X / zoom) - arrayFirstCol);
                            parent.countsTime.pixely[activeGraph] = (e.Y / zoom) - arrayFirstRow + 1;
                        }
                        else if (vFlip && (hFlip == false))
                        {
                            parent.countsTime.pixelx[activeGraph] = (e.X / zoom) - arrayFirstCol + 1;
                            parent.countsTime.pixely[activeGraph] = maxCam - (e.Y / zoom) - arrayFirstRow;
                        }
                        else
                        {
                            parent.countsTime.pixelx[activeGraph] = (32 - (e.X / zoom) - arrayFirstCol);
                            parent.countsTime.pixely[activeGraph] = maxCam - (e.Y / zoom) - arrayFirstRow;
                        }
                    }
                }
                else
                {
                    if (e.X / zoom >= maxCam - (Rmax) &&
                        e.X / zoom <= maxCam - (Rmin) &&
                        e.Y / zoom >= Cmin - 1 && e.Y / zoom <= Cmax - 1)
                    {
                        if ((vFlip == false) && (hFlip == false))
                        {
                            parent.countsTime.pixely[activeGraph] = maxCam - (e.X / zoom) - arrayFirstRow;
                            parent.countsTime.pixelx[activeGraph] = (e.Y / zoom) - arrayFirstCol + 1;
                        }
                        else if ((vFlip == false) && hFlip)
                        {
                            parent.countsTime.pixely[activeGraph] = (e.X / zoom) - arrayFirstRow + 1;
                            parent.countsTime.pixelx[activeGraph] = (e.Y / zoom) - arrayFirstCol + 1;
                        }
                        else if (vFlip && (hFlip == false))
                        {
                            parent.countsTime.pixely[activeGraph] = maxCam - (e.X / zoom) - arrayFirstRow;
                            parent.countsTime.pixelx[activeGraph] = (32 - (e.Y / zoom) - arrayFirstCol);
                        }
                        else
                        {
                            parent.countsTime.pixely[activeGraph] = (e.X / zoom) - arrayFirstRow + 1;
                            parent.countsTime.pixelx[activeGraph] = (32 - (e.Y / zoom) - arrayFirstCol);
                        }
                    }
                }
                // force_redraw is requested only when the graph had counter 0 before. The graph is
                // then bound to this window's counter_number, which picture_Paint uses to decide
                // which window draws the marker.
                if (parent.countsTime.counter[activeGraph] == 0)
                    parent.force_redraw = true;
                parent.countsTime.counter[activeGraph] = counter_number;
                parent.SendUpdateBitmapSettings();
                markxGraph[activeGraph] = (e.X / zoom);
                markyGraph[activeGraph] = (e.Y / zoom);
            }
            picture.Refresh();
        }

        /// <summary>
        /// Draws a 2-pixel square one cell wide at each graph's marker. For FLIM this covers every
        /// graph whose lineIsActive is set; for counts-over-time, only graphs bound to this
        /// counter_number. Both loops share the same six marker slots.
        /// </summary>
        private void picture_Paint(object sender, PaintEventArgs e)
        {
            if (parent.flim != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    // An unset marker (-1) is moved to the top row and the last column, which is
                    // 31 in half-array mode and 63 otherwise. The array entries are overwritten,
                    // so the -1 state is lost at the first paint while a graph window is open.
                    if (markyGraph[i] < 0) markyGraph[i] = 0;
                    if (markxGraph[i] < 0) markxGraph[i] = (parent.cbHalfArray.Checked) ? (31) : (63);

                    if (parent.flim.lineIsActive[i] == true)
                    {
                        // A pen is created and disposed for each rectangle, with its colour taken
                        // from ColorList by graph number.
                        pen = new System.Drawing.Pen(ColorList[i], 2);
                        e.Graphics.DrawRectangle(pen, (markxGraph[i]) * zoom, (markyGraph[i]) * zoom, zoom, zoom);
                        pen.Dispose();
                    }
                }
            }
            if (parent.countsTime != null)
            {
                for (int i = 0; i < 6; i++)
                {
                    if (markyGraph[i] < 0) markyGraph[i] = 0;
                    if (markxGraph[i] < 0) markxGraph[i] = (parent.cbHalfArray.Checked) ? (31) : (63);

                    if (parent.countsTime.counter[i] == counter_number)
                    {
                        pen = new System.Drawing.Pen(ColorList[i], 2);
                        e.Graphics.DrawRectangle(pen, (markxGraph[i]) * zoom, (markyGraph[i]) * zoom, zoom, zoom);
                        pen.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// When docked, moving this window moves the main window through MoveMainWindow.
        /// blockParentMove lets exactly one Move pass without that call and then clears itself.
        /// </summary>
        private void Counter_Window_Move(object sender, EventArgs e)
        {
            if (parent.cbDocked.Checked)
            {
                if (!blockParentMove)
                    parent.MoveMainWindow(this.Location.X, this.Location.Y, this);
                else
                    blockParentMove = false;
            }
        }
    }
}
