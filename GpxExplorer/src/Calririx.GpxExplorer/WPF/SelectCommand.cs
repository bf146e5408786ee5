/*
 * Command that toggles the selection state of its parameter and, for a DataItem, also toggles its
 * Parent. It can always execute. CanExecuteChanged is raised only through OnCanExecuteChanged.
 */
using System;
using System.Windows.Input;
using Calririx.GpxExplorer.ViewModel;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.WPF
{
	public class SelectCommand : ICommand
	{
		public bool CanExecute( object parameter )
		{
			return true;
		}

		public event EventHandler CanExecuteChanged;

		protected void OnCanExecuteChanged()
		{
			if( this.CanExecuteChanged != null )
			{
				this.CanExecuteChanged( this, EventArgs.Empty );
			}
		}

		public void Execute( object parameter )
		{
			this.Select( parameter );
			var di = parameter as DataItem;
			if( di != null )
			{
				// The parent is toggled, not set to match the child. A selected parent therefore
				// becomes deselected when its child is selected.
				this.Select( di.Parent );
			}
		}

		private void Select( object iSelectable )
		{
			var select = iSelectable as ISelectable;
			if( select != null )
			{
				select.IsSelected = !select.IsSelected;
			}
		}
	}
}
