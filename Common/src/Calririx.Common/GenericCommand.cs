using System;
using System.Windows.Input;

namespace Calririx.Common
{
    public class GenericCommand : ICommand
    {

        public bool isAvailable = true;

         #region ICommand Members

         public GenericCommand(Action<object> action)
         {
             Action = action;
         }

         /// <summary>
         /// Can be programmatically enabled or disabled.
         /// </summary>
         public bool IsAvailable
         {
             get
             {
                 return isAvailable;
             }
             set
             {
                 isAvailable = value;
                 // Raised on every set, even when the value is unchanged, so bound controls
                 // re-query CanExecute.
                 if (CanExecuteChanged != null)
                     this.CanExecuteChanged(this, EventArgs.Empty);
             }
         }

         /// <summary>
         /// Action to call when the Command is requested to execute.
         /// </summary>
         public Action<object> Action { get; set; }

         /// <summary>
         /// Test if the command can be executed.
         /// </summary>
         public bool CanExecute(object parameter)
         {
             // The parameter is ignored; only IsAvailable decides.
             return isAvailable;
         }

         /// <summary>
         /// This event should fire whenever <see cref="IsAvailable"/> changes.
         /// </summary>
         public event EventHandler CanExecuteChanged;

         /// <summary>
         /// Execute the command.
         /// </summary>
         public void Execute(object parameter)
         {
             // Action must be assigned before Execute, since CanExecute does not check it.
             Action(parameter);
         }

         #endregion
     }
}
