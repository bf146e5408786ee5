/*
 * View model around a RoutePoint. Its number, distance values and azimuth are held here rather
 * than in the source, are assigned from outside and raise change notifications. Position and
 * bounds queries read the wrapped point's Position.
 */
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.Workspace;
using Calririx.Common;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.ViewModel
{
  public class RoutePointVM : Wrapper<RoutePoint>, IGpsData, ISearchResults, IPoint, ISelectable
  {
    private int number;
    private Distance distance;
    private Distance distanceDelta;
    /// <summary>
    /// Null until an azimuth is assigned.
    /// </summary>
    private Azimuth? azimuth;
    private bool isSelected;

    public RoutePointVM(RoutePoint source)
      : base(source)
    { }

    /// <summary>
    /// Plain auto-property with no change notification; it stays null until assigned.
    /// </summary>
    public ObservableCollectionEx<SearchResult> SearchResults { get; set; }

    public int Number
    {
      get
      {
        return number;
      }
      set
      {
        number = value;
				OnPropertyChanged("Number");
			}
    }

    public Distance Distance
    {
      get
      {
        return distance;
      }
      set
      {
        distance = value;
				OnPropertyChanged("Distance");
			}
    }

    public Distance DistanceDelta
    {
      get
      {
        return distanceDelta;
      }
      set
      {
        distanceDelta = value;
				OnPropertyChanged("DistanceDelta");
			}
    }

    public Azimuth? Azimuth
    {
      get
      {
        return azimuth;
      }
      set
      {
        azimuth = value;
				OnPropertyChanged("Azimuth");
			}
    }


    #region IPoint Members

    /// <summary>
    /// Reads the position straight from the wrapped RoutePoint, so it reflects the source rather
    /// than any value held in this view model.
    /// </summary>
    public GpsCoordinates GetPos()
    {
      return Source.Position;
    }

    #endregion


    #region IGpsData Members

    public void GetBounds(BoundsBuilder builder)
    {
      builder.AddPoint(Source.Position);
    }

    #endregion
    #region ISelectable Members

    public bool IsSelected
    {
      get
      {
        return isSelected;
      }
      set
      {
        isSelected = value;
        OnPropertyChanged("IsSelected");
      }
    }

	  #endregion

	}

}
