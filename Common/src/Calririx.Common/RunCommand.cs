/*
 * Command that is always executable and hands the string form of its parameter to Process.Start,
 * which opens it as a program or document.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;

namespace Calririx.Common
{
    public class RunCommand : ICommand
    {
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            Process.Start(parameter.ToString());
        }
    }
}
