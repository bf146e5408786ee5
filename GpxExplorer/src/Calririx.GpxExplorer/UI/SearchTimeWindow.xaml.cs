/*
 * Dialog that collects a moment in time, a gaps flag and a colour. On confirmation it appends a
 * date-time search request to the search service passed to the constructor. Time and SearchInGaps
 * raise PropertyChanged so that XAML bindings can follow them.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Calririx.GpxExplorer.Data;
using System.ComponentModel;

namespace Calririx.GpxExplorer.UI
{
  /// <summary>
  /// Interaction logic for SearchTimeWindow.xaml
  /// </summary>
  public partial class SearchTimeWindow : Window, INotifyPropertyChanged
  {
    /// <summary>
    /// Defaults to the moment the window is created.
    /// </summary>
    private DateTime time = DateTime.Now;
    private bool searchInGaps = true;
    private Workspace.SearchService service;

    public SearchTimeWindow(Workspace.SearchService service)
    {
      InitializeComponent();
      this.service = service;
    }


    private void Button_Click(object sender, RoutedEventArgs e)
    {
      // Setting DialogResult closes a window opened with ShowDialog; no request is added.
      DialogResult = false;
    }

    public DateTime Time
    {
      get
      {
        return time;
      }
      set
      {
        time = value;
				OnPropertyChanged("Time");
			}
    }

    public bool SearchInGaps
    {
      get
      {
        return searchInGaps;
      }
      set
      {
        searchInGaps = value;
				OnPropertyChanged("SearchInGaps");
			}
    }

    private void Button_Click_1(object sender, RoutedEventArgs e)
    {
      // A validation error on the time text box keeps the dialog open and adds nothing.
      if (System.Windows.Controls.Validation.GetHasError(timeTxb))
      {
        return;
      }

      // The request takes its first colour from the picker; the second is always black.
      service.SearchedItems.Add(new Workspace.SearchDateTimeRequest()
       {
         DateTime = this.Time,
         SearchInGaps = this.SearchInGaps,
         Color1 = this.colorPicker.Color,
         Color2 = System.Windows.Media.Colors.Black,
       });

      this.DialogResult = true;
    }


    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
        PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion

  }
}
