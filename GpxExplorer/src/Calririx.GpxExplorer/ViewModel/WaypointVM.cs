/*
 * Wraps a Waypoint for the view. Its position comes from the source, while selection, visibility
 * and search results are kept only on this wrapper. It contributes its single point to map bounds.
 */
using Calririx.GpxExplorer.Data;
using Calririx.MVVM;
using Calririx.Common;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.ViewModel
{
    public class WaypointVM : Wrapper<Waypoint>, IPoint, IGpsData, ISearchResults, ISelectable, IHideable
    {
        public WaypointVM(Waypoint source)
            : base(source)
        { }

        public ObservableCollectionEx<SearchResult> SearchResults { get; set; }

        public GpsCoordinates GetPos()
        {
            return Source.Position;
        }

        bool isSelected = false;
        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // The setter raises the notification on every assignment, even when the value is
                // unchanged. IsVisible works the same way.
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        bool isVisible = true;
        public bool IsVisible
        {
            get { return isVisible; }
            set
            {
                isVisible = value;
                OnPropertyChanged("IsVisible");
            }
        }
        public void GetBounds(BoundsBuilder builder)
        {
            // Adds only the waypoint's own position to the bounds.
            builder.AddPoint(GetPos());
        }
    }
}
