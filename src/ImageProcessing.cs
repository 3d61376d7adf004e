/*
 * Turns a frame of integer sensor readings into an enlarged false-color bitmap. MakeBitmap first
 * calls EqualizeImage, which stretches the readings linearly into improv, then draws improv into b
 * with MakeBitMap24 or MakeBitMap48, chosen by Im16Bit. Both drawers read improv through the idx
 * permutation table and use the flipX, flipY and rot flags that RotateImage sets, so RotateImage
 * must run before drawing; the constructor calls it once. Each source value fills a zoom-by-zoom
 * block of screen pixels. Values above the range show red, values below zero show blue, and the
 * rest show gray after a gamma curve.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace HermesView
{
	public class ImageProcessing
	{
		public int zoom;
		/// <summary>
		/// Copy of zoom taken at the start of each draw; all pixel addressing in that draw uses it.
		/// </summary>
		public int zoomprov;
		public bool Im16Bit;
		public bool Equalize;
		public bool UpdatedBitmap;
		public Bitmap b;
		/// <summary>
		/// Equalized values from EqualizeImage, read by the drawers through idx; holds at most 2048
		/// values, so the input buffer must not be longer.
		/// </summary>
		private double[] improv = new double[2048];
		/// <summary>
		/// Maps each drawn grid position to an index into improv; RotateImage fills it with the
		/// mirrored and possibly transposed order.
		/// </summary>
		private ushort[] idx = new ushort[2048];
		public int nrow;
		public int ncol;
		private bool flipX;
		private bool flipY;
		private bool rot;
		public int Npixel;
		public int N_row;
		public int N_col;
		public int MinEq;
		public int MaxEq;

		/// <summary>
		/// Covers the whole bitmap and is passed to every LockBits call; it must be resized
		/// whenever b is replaced.
		/// </summary>
		private Rectangle rect;
		private BitmapData bd;
		private object LockBitmap = new object();

		public ImageProcessing()
		{
			// With zoom 14 and a 32 by 64 grid, the first bitmap is 896 by 448 pixels.
			zoom = 14;
			nrow = 32;
            ncol = 64;            
			N_col = 32;
			N_row = 64;
			Npixel = 2048;
			Im16Bit = false;
			Equalize = false;
			// Rotate is false here, so idx starts out transposed and rot starts out true.
			RotateImage(false, false, false, false);
			//Here initialize the bitmap and locks
			bd = new System.Drawing.Imaging.BitmapData();
			b = new System.Drawing.Bitmap(ncol * zoom, nrow * zoom,
						System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			rect = new System.Drawing.Rectangle(0, 0, b.Width, b.Height);
		}


		/// <summary>
		/// The equalization fields are always copied, but b is rebuilt only when zoom or the grid
		/// size changes; UpdatedBitmap tells the caller whether b now refers to a new bitmap.
		/// </summary>
		public void ImagePUpdateSettings(int zoomp, int nrowp, int ncolp, bool equalizep, int minvaluep, int maxvaluep)
		{
			// it updates from the camera element the data of Equalization and Number of pixels
			Equalize = equalizep;
			MinEq = minvaluep;
			MaxEq = maxvaluep;
			if (zoomp == zoom && nrowp == nrow && ncolp == ncol)
			{
				UpdatedBitmap = false;
				return;
			}
			zoom = zoomp;
			nrow = nrowp;
			ncol = ncolp;
			N_col = ncolp;
			N_row = nrowp;
			Npixel = nrowp * ncolp;
			b.Dispose();
			// The pixel format follows Im16Bit as it is at this moment, matching the format each
			// drawer passes to LockBits.
			if (Im16Bit)
			{
				b = new System.Drawing.Bitmap(ncol * zoom, nrow * zoom,
						System.Drawing.Imaging.PixelFormat.Format48bppRgb);
			}
			else
			{
				b = new System.Drawing.Bitmap(ncol * zoom, nrow * zoom,
						System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			}
			rect.Width = b.Width;
			rect.Height = b.Height;
			UpdatedBitmap = true;
		}

		/// <summary>
		/// Fills each pixel in BGR order with three 16-bit channels. Gray output peaks at 8191, the
		/// same level used for saturated red and underflowed blue.
		/// </summary>
		public unsafe void MakeBitMap48(double[] buffer, int gamma, bool HalfArray, bool SubArray, int NRows)
		{
			//Convert original picture ADC matrix to 16-bit bitmap applying a gamma correction
			ushort maxvalue = UInt16.MaxValue; //65535
			double tmp;
			ushort tmp2;

			//Variables for Half Array
			int startCol = 1;
			int startRow = 1;
			int endCol = (HalfArray ? 32 : 64);
			int endRow = 32;
			int endNrow = 64;

			// The flip swaps below mirror the row and column window inside 1..32 and 1..endNrow.
			zoomprov = zoom;
			if (SubArray) endCol = NRows;
			if (HalfArray) endNrow = 32;	     //half array
			if (SubArray) endNrow = NRows;	     //subarray
			if (flipY) { int swap = startRow; startRow = 33 - endRow; endRow = 33 - swap; }
			if (flipX) { int swap = startCol; startCol = endNrow + 1 - endCol; endCol = endNrow + 1 - swap; }

			bd = b.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format48bppRgb);
			for (int row = 0; row < nrow; row++) //The rows correspond to the vertical image dimension
			{
				for (int hzoom = 0; hzoom < zoomprov; hzoom++) //vertical zoom by the factor "zoom"
				{
					// Scan0 is cast to a 16-bit pointer, so the byte stride is halved to step
					// whole rows; each grid row is written zoom times to enlarge it vertically.
					ushort* px = (ushort*)((short*)bd.Scan0 + ((row * zoomprov + hzoom) * bd.Stride) / 2);
					for (int col = 0; col < ncol; col++)
					{ //The columns correspond to the horizontal image dimension
						for (int vzoom = 0; vzoom < zoomprov; vzoom++) //horizontal zoom by the factor "zoom"
						{
							//Black borders for half array
							if (((row < startCol - 1 || row > endCol - 1 || col < startRow - 1 || col > endRow - 1) && rot == false) || ((row < startRow - 1 || row > endRow - 1 || col < 64 - endCol || col > 64 - startCol) && rot == true))
							{
								if (HalfArray == false && SubArray == false) tmp = 0.0;
								else
								{
									// Without rotation and with the default window, this is
									// idx[row*32+col]; row 3, col 5 reads idx[101].
									if (rot == false) tmp = buffer[idx[((row - startCol + 1) * Math.Abs(endRow - startRow + 1)) + (col - startRow + 1)]];
									else tmp = buffer[idx[((row - startRow + 1) * Math.Abs(endCol - startCol + 1)) + (col + endCol - endNrow)]];
								}
							}
							else
							{
								if (rot == false) tmp = buffer[idx[((row - startCol + 1) * Math.Abs(endRow - startRow + 1)) + (col - startRow + 1)]];
								else tmp = buffer[idx[((row - startRow + 1) * Math.Abs(endCol - startCol + 1)) + (col + endCol - endNrow)]];
							}
							if (tmp > maxvalue)
							{ //saturated pixels (65535 + offset) are in red
								px[3 * (col * zoomprov + vzoom)] = 0; //blue = 0
								px[3 * (col * zoomprov + vzoom) + 1] = 0; //green = 0
								px[3 * (col * zoomprov + vzoom) + 2] = 8191; //red = 8191
							}
							else if (tmp < 0)
							{ // pixels underflowed (-1) are in blue
								px[3 * (col * zoomprov + vzoom)] = 8191; //blue = 8191
								px[3 * (col * zoomprov + vzoom) + 1] = 0; //green = 0
								px[3 * (col * zoomprov + vzoom) + 2] = 0; //red = 0
							}
							else
							{ //pixels are black & white
								// The exponent is gamma/150, so gamma 150 is linear: a value of
								// 32768 gives about 4096.
								tmp2 = Convert.ToUInt16(8191 * Math.Pow(((double)tmp / 65535), (gamma / 150.0)));
								px[3 * (col * zoomprov + vzoom)] = tmp2; //blue
								px[3 * (col * zoomprov + vzoom) + 1] = tmp2; //green
								px[3 * (col * zoomprov + vzoom) + 2] = tmp2; //red
							}
						}
					}
				}
			}

			// The bitmap must be unlocked before anything else draws or reads it.
			b.UnlockBits(bd);
		}

		/// <summary>
		/// Same layout and window logic as MakeBitMap48, but with one byte per channel.
		/// </summary>
		public unsafe void MakeBitMap24(double[] buffer, int gamma, bool HalfArray, bool SubArray, int NRows)
		{
			//Convert original picture ADC matrix to 8-bit bitmap applying a gamma correction
			byte* px;
			double tmp;

			//Variables for Half Array
			int startCol = 1;
			int startRow = 1;
			int endCol = (HalfArray ? 32 : 64);
			int endRow = 32;
			int endNrow = 64;

			if (SubArray) endCol = NRows;
			if (HalfArray) endNrow = 32;		  //half array
			if (SubArray) endNrow = NRows;		  //subarray
			if (flipY) { int swap = startRow; startRow = 33 - endRow; endRow = 33 - swap; }
			if (flipX) { int swap = startCol; startCol = endNrow + 1 - endCol; endCol = endNrow + 1 - swap; }

			zoomprov = zoom;
			bd = b.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
			for (int row = 0; row < nrow; row++) //The rows correspond to the vertical image dimension
			{
				for (int hzoom = 0; hzoom < zoomprov; hzoom++) //vertical zoom by the factor "zoom"
				{
					// Each pixel takes 3 bytes, so grid column col and repeat vzoom start at byte
					// 3*(col*zoom+vzoom); with zoom 14, col 2 and vzoom 3 give byte 93.
					px = (byte*)bd.Scan0 + ((row * zoomprov + hzoom) * bd.Stride);
					for (int col = 0; col < ncol; col++)
					{ //The columns correspond to the horizontal image dimension
						for (int vzoom = 0; vzoom < zoomprov; vzoom++) //horizontal zoom by the factor "zoom"
						{
							//Black borders for half array
							if (((row < startCol - 1 || row > endCol - 1 || col < startRow - 1 || col > endRow - 1) && rot == false) || ((row < startRow - 1 || row > endRow - 1 || col < 64 - endCol || col > 64 - startCol) && rot == true))
							{
								if (HalfArray == false && SubArray == false) tmp = 0.0;
								else
								{
									// With rotation and the full window, this is idx[row*64+col];
									// row 2, col 10 reads idx[138].
									if (rot == false) tmp = buffer[idx[((row - startCol + 1) * Math.Abs(endRow - startRow + 1)) + (col - startRow + 1)]];
									else tmp = buffer[idx[((row - startRow + 1) * Math.Abs(endCol - startCol + 1)) + (col + endCol - endNrow)]];
								}
							}
							else
							{
								if (rot == false) tmp = buffer[idx[((row - startCol + 1) * Math.Abs(endRow - startRow + 1)) + (col - startRow + 1)]];
								else tmp = buffer[idx[((row - startRow + 1) * Math.Abs(endCol - startCol + 1)) + (col + endCol - endNrow)]];
							}

							if (tmp > 255)
							{ //saturated pixels (255 + offset) are in red
								px[3 * (col * zoomprov + vzoom)] = 0; //blue = 0
								px[3 * (col * zoomprov + vzoom) + 1] = 0; //green = 0
								px[3 * (col * zoomprov + vzoom) + 2] = 255; //red = 255
							}
							else if (tmp < 0)
							{ // pixels underflowed (-1) are in blue
								px[3 * (col * zoomprov + vzoom)] = 255; //blue = 255
								px[3 * (col * zoomprov + vzoom) + 1] = 0; //green = 0
								px[3 * (col * zoomprov + vzoom) + 2] = 0; //red = 0
							}
							else
							{ //pixels are black & white
								// With gamma 150 the exponent is 1/2.2; a value of 64 gives
								// 255*(64/255)^0.4545, about 136.
								byte c = Convert.ToByte(255 * Math.Pow(((double)tmp / 255), (gamma / 150.0 / 2.2)));
								px[3 * (col * zoomprov + vzoom)] = c; //blue
								px[3 * (col * zoomprov + vzoom) + 1] = c; //green
								px[3 * (col * zoomprov + vzoom) + 2] = c; //red
							}
						}
					}
				}
			}

			b.UnlockBits(bd);

		}

		/// <summary>
		/// While Equalize is set, MinEq and MaxEq are taken from the first Npixel readings and
		/// Equalize is cleared, so this is a one-shot capture. Later frames reuse the stored
		/// limits. Example: min 100, max 612, value 356 gives 256/512*255 = 127.5. Readings outside
		/// the limits land below 0 or above the top and are drawn blue or red.
		/// </summary>
		public void EqualizeImage(int[] buffer)
		{
			double tmp;
			double tmp2;
			tmp = MinEq;
			tmp2 = MaxEq;

			if (Equalize)
			{
				tmp = System.Linq.Enumerable.Min(System.Linq.Enumerable.Take(buffer, Npixel));
				tmp2 = System.Linq.Enumerable.Max(System.Linq.Enumerable.Take(buffer, Npixel));
				MinEq = (int)tmp;
				MaxEq = (int)tmp2;
				Equalize = false;
			}

			// A zero or negative range would divide by zero or invert the scale, so the raw
			// readings are copied instead.
			if (tmp2 - tmp > 0)
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					if (Im16Bit == false) improv[i] = ((buffer[i] - tmp) / (tmp2 - tmp) * 255);
					else improv[i] = ((buffer[i] - tmp) / (tmp2 - tmp) * 65535);
				}
			}
			else
			{
				for (int i = 0; i < buffer.Length; i++)
				{
					improv[i] = buffer[i];
				}
			}

		}

		/// <summary>
		/// Full-array shortcut with sub array off and 64 rows.
		/// </summary>
		public void MakeBitmap(int[] buffer, int gamma, bool HalfArray)
		{
			MakeBitmap(buffer, gamma, HalfArray, false, 64);
		}

		public void MakeBitmap(int[] buffer, int gamma, bool HalfArray, bool SubArray, int Nrows)
		{

			EqualizeImage(buffer);
			if (Im16Bit==true)
			{
				MakeBitMap48(improv, gamma, HalfArray, SubArray, Nrows);
			}
			else
			{
				MakeBitMap24(improv, gamma, HalfArray, SubArray, Nrows);
			}

		}

		public void RotateImage(bool Up, bool Left, bool Rotate, bool HalfArray)
		{
			RotateImage(Up, Left, Rotate, HalfArray, false, 64);
		}
		/// <summary>
		/// Source data is laid out as N_row rows of 32 columns. Up reverses the row order and Left
		/// reverses the column order in temp_idx. When Rotate is false, idx then reads temp_idx
		/// column by column from the bottom row up, which turns the image a quarter turn. In that
		/// case rot becomes true so the drawers use the rotated index formula. Nrows must stay at
		/// most 64 so that 32*Nrows fits the 2048-entry tables.
		/// </summary>
		public void RotateImage(bool Up, bool Left, bool Rotate, bool HalfArray, bool SubArray, int Nrows)
		{
			short i;
			short j;
			short m = 0;
			ushort[] temp_idx = new ushort[2048];
			flipX = Up;
			flipY = Left;
			rot = !Rotate;

			if (HalfArray == true)
			{
				N_row = 32;
				N_col = 32;
				Npixel = 1024;
			}
			else
			{
				N_row = 64;
				N_col = 32;
				Npixel = 2048;
			}

			if (SubArray == true)
			{
				N_row = Nrows;
				N_col = 32;
				Npixel = 32*Nrows;
			}

			//Read and apply mirrors
			if (Up == false && Left == false)
			{
				for (i = 0; i < Npixel; i++)
				{
					temp_idx[i] = (ushort)i;
				}
			}

			if (Up == false && Left == true)
			{
				for (i = 0; i < N_row; i++)
				{
					for (j = (short)(N_col - 1); j >= 0; j--)
					{
						temp_idx[m++] = (ushort)(i * N_col + j);
					}
				}
			}

			if (Up == true && Left == false)
			{
				for (i = (short)(N_row - 1); i >= 0; i--)
				{
					for (j = 0; j < N_col; j++)
					{
						temp_idx[m++] = (ushort)(i * N_col + j);
					}
				}
			}

			if (Up == true && Left == true)
			{
				for (i = (short)(N_row - 1); i >= 0; i--)
				{
					for (j = (short)(N_col - 1); j >= 0; j--)
					{
						temp_idx[m++] = (ushort)(i * N_col + j);
					}
				}
			}

			//Rotate
			m = 0;
			if (Rotate == false)
			{
				for (j = 0; j < N_col; j++)
				{
					for (i = (short)(N_row - 1); i >= 0; i--)
					{
						// For 64 rows, idx[0] takes temp_idx[63*32+0] = temp_idx[2016], the first
						// value of the last source row.
						idx[m++] = temp_idx[i * N_col + j];
					}
				}
			}
			else
			{
				for (i = 0; i < Npixel; i++)
				{
					idx[i] = temp_idx[i];
				}
			}
		}

	}

}
