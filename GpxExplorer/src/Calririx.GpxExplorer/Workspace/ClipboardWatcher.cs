/*
 * Turns the Windows clipboard update message into a .NET event. Register ensures the window has a
 * handle, hooks its message processing and asks the system to notify that handle. Each
 * WM_CLIPBOARDUPDATE then raises ClipboardChanged. Unregister undoes both steps in reverse order.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// Tells when the content of the system clipboard changes, through the messages of the given window.
    /// </summary>
    public class ClipboardWatcher
    {
        private const int WM_CLIPBOARDUPDATE = 0x031D;

        private Window window;
        private HwndSource source;

        public ClipboardWatcher(Window window)
        {
            this.window = window;
        }

        public event EventHandler ClipboardChanged;

        public void Register()
        {
            // EnsureHandle creates the window handle if the window has not been shown yet, so
            // Register can run before the window appears.
            source = HwndSource.FromHwnd(new WindowInteropHelper(window).EnsureHandle());
            source.AddHook(WndProc);
            AddClipboardFormatListener(source.Handle);
        }

        public void Unregister()
        {
            // Does nothing when not registered, because only Register sets source.
            if (source == null)
                return;

            RemoveClipboardFormatListener(source.Handle);
            source.RemoveHook(WndProc);
            source = null;
        }

        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_CLIPBOARDUPDATE && ClipboardChanged != null)
                ClipboardChanged(this, EventArgs.Empty);

            // Leaves handled false, so other hooks and the window still receive the message.
            return IntPtr.Zero;
        }

        [DllImport("user32.dll")]
        private static extern bool AddClipboardFormatListener(IntPtr hwnd);

        [DllImport("user32.dll")]
        private static extern bool RemoveClipboardFormatListener(IntPtr hwnd);
    }
}
