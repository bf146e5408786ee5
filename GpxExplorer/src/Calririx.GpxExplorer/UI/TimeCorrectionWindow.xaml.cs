/*
 * A dialog for entering a time correction: the input control binds to TimeCorrection, and the two
 * buttons close it with a false or true dialog result.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Calririx.GpxExplorer.UI
{
	/// <summary>
	/// Interaction logic for TimeCorrectionWindow.xaml
	/// </summary>
	public partial class TimeCorrectionWindow : Window, INotifyPropertyChanged
	{
		private TimeSpan timeCorrection;

		public TimeCorrectionWindow()
		{
			InitializeComponent();
			// Only the input control is bound to this window, so its bindings resolve against
			// TimeCorrection.
			input.DataContext = this;
		}

		public TimeSpan TimeCorrection
		{
			get { return timeCorrection; }
			set
			{
				timeCorrection = value;
				// Lets bound controls show values set from code.
				OnPropertyChanged("TimeCorrection");
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private void Button_Click(object sender, RoutedEventArgs e)
		{
			// Setting DialogResult closes a dialog opened with ShowDialog.
			DialogResult = false;
		}

		private void Button_Click_1(object sender, RoutedEventArgs e)
		{
			DialogResult = true;
		}
	}
}
