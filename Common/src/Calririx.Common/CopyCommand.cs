/*
 * Always-enabled WPF command that puts the parameter's text form on the clipboard.
 */
using System;
using System.Windows;
using System.Windows.Input;

namespace Calririx.Common
{
    public class CopyCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            // A null parameter throws here, before the clipboard is touched.
            Clipboard.SetText(parameter.ToString());
        }
    }
}
