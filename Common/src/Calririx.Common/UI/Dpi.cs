/*
 * Converts lengths between WPF device-independent units, fixed at 96 per inch, and inches,
 * centimetres and physical screen pixels. Pixel conversions read the screen DPI through GDI on
 * first use and cache it in a static field. Calling GetDpi again re-reads the screen and replaces
 * the cached value.
 */
using System;
using System.Runtime.InteropServices;

namespace Calririx.Common.UI
{
    public static class DIPHelper
    {
        [DllImport("user32.dll")]
        static extern IntPtr GetDC(IntPtr hWnd);

        [DllImport("user32.dll")]
        static extern int ReleaseDC(IntPtr hWnd, IntPtr hDc);

        [DllImport("gdi32.dll")]
        static extern int GetDeviceCaps(IntPtr hdc, int index);

        /// <summary>
        /// GetDeviceCaps indices for logical pixels per inch along the screen's width and height.
        /// </summary>
        const int LOGPIXELSX = 88;
        const int LOGPIXELSY = 90;

        public static double GetDipFromInch(double inches)
        {
            return (inches * 96);
        }

        public static double GetDipFromCm(double centimetres)
        {
            // Example: 2.54 cm is one inch, giving 96 units.
            return (centimetres / 2.54) * 96;
        }

        public static double GetInchFromDip(double dip)
        {
            return (dip / 96);
        }

        public static double GetCmFromDip(double dip)
        {
            return (dip / 96) * 2.54;
        }

        public static double GetPixelCountX(double dip)
        {
            PrepareDpi();
            // Example: at 144 DPI, 96 units become 144 pixels.
            return (dip / 96) * dpi.Value.X;
        }

        public static double GetPixelCountY(double dip)
        {
            PrepareDpi();
            return (dip / 96) * dpi.Value.Y;
        }

        public static double GetDpiFromPixelX(double pixel)
        {
            PrepareDpi();
            // Inverse of GetPixelCountX, turning pixels back into device-independent units: 144
            // pixels at 144 DPI gives 96.
            return (pixel / dpi.Value.X) * 96;
        }

        public static double GetDpiFromPixelY(double pixel)
        {
            PrepareDpi();
            return (pixel / dpi.Value.Y) * 96;
        }

        private static void PrepareDpi()
        {
            if (dpi == null)
                GetDpi();
        }

        static Dpi? dpi;
        public static Dpi GetDpi()
        {
            // A null window handle gives the device context of the whole screen, which is released
            // once both values are read.
            var hDc = GetDC(IntPtr.Zero);
            var dpiX = GetDeviceCaps(hDc, LOGPIXELSX);
            var dpiY = GetDeviceCaps(hDc, LOGPIXELSY);
            ReleaseDC(IntPtr.Zero, hDc);
            dpi = new Dpi(dpiX, dpiY);
            return dpi.Value;
        }
    }

    public struct Dpi
    {
        public Dpi(double dpiX, double dpiY)
            : this()
        {
            this.X = dpiX;
            this.Y = dpiY;
        }

        public double X { get; private set; }
        public double Y { get; private set; }
    }
}
