// Blank placeholder images for the program's button art and logos, which are not part of this
// repository. Each property gives a new empty (transparent) bitmap of icon size.
using System.Drawing;

namespace HermesView.Properties
{
    internal static class Resources
    {
        /// <summary>
        /// Each call allocates a fresh 32 by 32 Bitmap, so no two reads share an object, and
        /// disposing one leaves the others untouched.
        /// </summary>
        private static Bitmap Blank()
        {
            return new Bitmap(32, 32);
        }

        /// <summary>
        /// Properties compute on every get: reading photo twice yields two distinct bitmaps, so
        /// comparing them by reference gives false, and each read allocates GDI+ memory that its
        /// holder must dispose or leave to the finalizer.
        /// </summary>
        internal static Bitmap photo { get { return Blank(); } }
        internal static Bitmap wait { get { return Blank(); } }
        internal static Bitmap stop { get { return Blank(); } }
        internal static Bitmap live { get { return Blank(); } }
        internal static Bitmap contacq { get { return Blank(); } }
        internal static Bitmap saveFLIM { get { return Blank(); } }
        internal static Bitmap saveHermes { get { return Blank(); } }
        internal static Bitmap saveTIFF { get { return Blank(); } }
        internal static Bitmap BG_subt { get { return Blank(); } }
        internal static Bitmap play { get { return Blank(); } }
        internal static Bitmap play_rev { get { return Blank(); } }
        internal static Bitmap arrow_pause { get { return Blank(); } }
        internal static Bitmap arrow_left { get { return Blank(); } }
        internal static Bitmap arrow_right { get { return Blank(); } }
        internal static Bitmap arrowd_left { get { return Blank(); } }
        internal static Bitmap arrowd_right { get { return Blank(); } }
        internal static Bitmap arrow_continue { get { return Blank(); } }
        internal static Bitmap reset { get { return Blank(); } }
        internal static Bitmap equalizer { get { return Blank(); } }
        internal static Bitmap exit1 { get { return Blank(); } }
        internal static Bitmap PELTARIA_Logo_RGB_pallino { get { return Blank(); } }
        /// <summary>
        /// All 22 properties go through Blank, so every name yields the same size and content;
        /// changing Blank changes all of them at once.
        /// </summary>
        internal static Bitmap logo_hermes_intero { get { return Blank(); } }
    }
}
