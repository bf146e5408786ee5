/*
 * Loads a file's shell icon as a WPF image. GetIcon asks the Windows shell for an icon handle, and
 * ConvertIcon copies it into a BitmapSource and then releases the native handle.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace Calririx.Common
{
    /// <summary>
    /// Třída zprostředkující načítání ikon ze souborů
    /// </summary>
    public static class IconsReader
    {
        const uint SHGFI_ICON = 0x000000100;

        const int SHELLICONSIZE = 4;

        [DllImport("shell32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, uint uFlags);

        [DllImport("user32.dll", SetLastError = true)]
        static extern bool DestroyIcon(IntPtr hIcon);


        /// <summary>
        /// Nacte ikonu ze souboru.
        /// </summary>
        /// <param name="filePath">Cesta k souboru.</param>
        /// <returns>Ikona</returns>
        public static ImageSource GetIcon(string filePath)
        {
            // Missing files return null without calling the shell.
            if (!File.Exists(filePath)) return null;

            SHFILEINFO fileInfo = new SHFILEINFO();
            // Asks for the icon combined with SHELLICONSIZE, and passes the struct size so the
            // shell knows how much it may fill.
            SHGetFileInfo(filePath, 0, ref fileInfo, (uint)Marshal.SizeOf(fileInfo), SHGFI_ICON | SHELLICONSIZE);

            // A zero handle means no icon was obtained, so null is returned.
            if (fileInfo.hIcon != IntPtr.Zero)
                return ConvertIcon(fileInfo);
            else
                return null;

        }

        private static ImageSource ConvertIcon(SHFILEINFO fileInfo)
        {
            BitmapSource source = Imaging.CreateBitmapSourceFromHIcon(fileInfo.hIcon, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());

            // The bitmap is built before the handle is destroyed; if the release fails, this
            // throws instead of returning the image.
            if (!DestroyIcon(fileInfo.hIcon))
                throw new Exception("DestroyIcon failed");

            return source;
        }

    }
}
