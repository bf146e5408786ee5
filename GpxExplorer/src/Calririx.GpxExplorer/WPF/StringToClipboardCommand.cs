/*
 * Command that copies its parameter's text to the workspace clipboard. It ignores null parameters
 * and empty text, and it can always execute.
 */
using System;
using System.Windows.Input;

namespace Calririx.GpxExplorer.WPF
{
  public class StringToClipboardCommand : ICommand
  {
    #region ICommand Members

    public bool CanExecute(object parameter)
    {
      return true;
    }

    public event EventHandler CanExecuteChanged;

    /// <summary>
    /// Lets derived classes raise CanExecuteChanged; nothing in this class calls it.
    /// </summary>
    protected void OnCanExecuteChanged()
    {
      if (CanExecuteChanged != null)
      {
        CanExecuteChanged(this, EventArgs.Empty);
      }
    }

    public void Execute(object parameter)
    {
      // Any object is accepted; its ToString result is what gets copied.
      string text = parameter == null ? null : parameter.ToString();
      if (string.IsNullOrEmpty(text))
      {
        return;
      }

      App.Instance.Workspace.Clipboard.SetText(text);
    }

    #endregion
  }
}
