/*
 * Pairs a photo with the track used to place it and with the time search result that gives its
 * position. Position and Elevation are read from that result. GetPos, from IPoint, lets a placed
 * photo be passed to point-based code.
 */
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.MVVM;
using Calririx.GpxExplorer.Workspace;

namespace Calririx.GpxExplorer.ViewModel
{
    public class LocatedPhoto : DataItem, ISearchResults ,IPoint
    {
        Photo photo;
        TrackVM locator;

        FindTimeResult result;

        public LocatedPhoto(Photo photo, TrackVM locator, FindTimeResult result)
        {
            this.photo = photo;
            this.locator = locator;
            this.result = result;
        }

        public Photo Photo
        {
            get { return photo; }
        }

        public GpsCoordinates Position
        {
            get { return result.Position; }
        }

        public Distance? Elevation
        {
            get { return result.Elevation; }
        }

        public TrackVM Locator
        {
            get { return locator; }
        }

        public FindTimeResult Result
        {
            get { return result; }
        }

        /// <summary>
        /// Set from outside; the constructor leaves it null.
        /// </summary>
        public ObservableCollectionEx<SearchResult> SearchResults { get; set; }

        public GpsCoordinates GetPos()
        {
            return Position;
        }
    }
}
