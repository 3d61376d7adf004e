/*
 * Paints a 12-pixel-wide, 256-row grey scale into the LUT bitmap, with brightness rising from
 * bottom to top along a gamma curve set by the value passed to UpdateColorBar. The bottom row is
 * marked blue and the top row red.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace HermesView
{
    public class ColorBar
    {
        public Bitmap LUT;
        const int NROW = 256, NCOL = 12;
        Rectangle rect;
        BitmapData bd;

        public ColorBar()
        {
            rect = new Rectangle(0, 0, NCOL, NROW);
            LUT = new Bitmap(NCOL, NROW);
        }

        public unsafe void UpdateColorBar(int value)
        {
            byte* ptr = null;
            
            bd = LUT.LockBits(rect, ImageLockMode.ReadWrite, PixelFormat.Format24bppRgb);
		    for (int y = 0; y < NROW; y++)
		    {
			    // The row offset is flipped, so y counts up from the bottom image row.
			    ptr = (byte*)(void*)bd.Scan0+ (NROW - y - 1) * bd.Stride;
			    for (int x = 0; x < NCOL; x++)
			    {
                    // Bytes sit in blue, green, red order, so this top row is red.
                    if (y == (NROW - 1)) {
				      ptr[3 * x] = 0;
				      ptr[3 * x + 1] = 0;
				      ptr[3 * x + 2] = (byte)y;
                    }
                    else if(y == 0){
                      ptr[3 * x] = 255;
				      ptr[3 * x + 1] = 0;
				      ptr[3 * x + 2] = 0;
                    }
                    else
                    {
                          // The exponent is value/150. With value 300 and y 128, 255*(128/255)^2
                          // gives about 64, while value 150 leaves y unchanged.
                          ptr[3 * x] = (byte)(255 * Math.Pow(y / 255.0, value / 150.0));
                          ptr[3 * x + 1] = (byte)(255 * Math.Pow(y / 255.0, value / 150.0));
                          ptr[3 * x + 2] = (byte)(255 * Math.Pow(y / 255.0, value / 150.0));
                    }
			    }
		    }
            // Copies the pixels back into LUT, and must follow every LockBits.
            LUT.UnlockBits(bd);
        }



    }


}
