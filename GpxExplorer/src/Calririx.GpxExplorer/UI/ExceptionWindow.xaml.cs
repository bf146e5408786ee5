/*
 * Shows an unhandled dispatcher exception's details in an object presenter, and provides buttons
 * that copy the exception text or close the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace Calririx.GpxExplorer.UI
{
    /// <summary>
    /// Interaction logic for ExceptionWindow.xaml
    /// </summary>
    public partial class ExceptionWindow : Window
    {
        private DispatcherUnhandledExceptionEventArgs exceptionArgs;
        
        public ExceptionWindow(DispatcherUnhandledExceptionEventArgs e)
        {
            InitializeComponent();
            this.exceptionArgs = e;
            objectPresenter.Object = e;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // With no exception attached, the literal text "null" is copied instead.
            if (this.exceptionArgs.Exception == null)
            {
                Clipboard.SetText("null");
                return;
            }
            // ToString includes the type, message, stack trace and any inner exceptions.
            Clipboard.SetText(this.exceptionArgs.Exception.ToString());
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
