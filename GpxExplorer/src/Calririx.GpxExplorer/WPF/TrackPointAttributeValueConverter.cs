/*
 * One-way converter that shows a TrackPointAttributeValue as its ToString result and throws for
 * any other value.
 */
using System;
using System.Windows.Data;
using Calririx.GpxExplorer.Data;

namespace Calririx.GpxExplorer.WPF
{
  public class TrackPointAttributeValueConverter : IValueConverter
  {
    #region IValueConverter Members

    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      // A null value throws NullReferenceException here. A non-generic type makes
      // GetGenericTypeDefinition throw InvalidOperationException before the else branch is
      // reached.
      Type typeValue = value.GetType();
      if (typeValue.GetGenericTypeDefinition() == typeof(ViewModel.TrackPointAttributeValue<>))
      {
        return value.ToString();
      }
      else
      {
        throw new Exception("Chybný typ");
      }
    }

    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
    {
      throw new NotImplementedException();
    }

    #endregion
  }

}
