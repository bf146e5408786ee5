using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// A search request centred on a GPS position, with a maximum distance and a show-again
    /// distance. Each setter raises PropertyChanged and the base Changed event. Setting Position
    /// also rebuilds the display string. GetArgs packs the two distances and SearchInGaps into
    /// FindPositionArgs.
    /// </summary>
    public class SearchPositionRequest : SearchRequest, IPoint
    {
        public SearchPositionRequest()
        {
            // Goes through the Position setter, so StringRepresentation is filled from the start;
            // events fire then too, but no handlers can be attached yet.
            this.Position = new GpsCoordinates(0, 0);
        }

        private Distance maxDistance;

        public Distance MaxDistance
        {
            get
            {
                return maxDistance;
            }
            set
            {
                maxDistance = value;
                OnPropertyChanged("MaxDistance");
                OnChanged();
            }
        }

        private Distance showAgainDistance;

        public Distance ShowAgainDistance
        {
            get
            {
                return showAgainDistance;
            }
            set
            {
                showAgainDistance = value;
                OnPropertyChanged("ShowAgainDistance");
                OnChanged();
            }
        }

        public FindPositionArgs GetArgs()
        {
            return new FindPositionArgs(this.MaxDistance, this.showAgainDistance, this.SearchInGaps);
        }

        public GpsCoordinates GetPos()
        {
            return Position;
        }

        private GpsCoordinates position;

        public GpsCoordinates Position
        {
            get
            {
                return position;
            }

            set
            {
                position = value;
                OnPropertyChanged("Position");
                // The display string is rebuilt before Changed is raised, so Changed handlers see
                // the new text.
                this.GenerateStringRepresentation();
                OnChanged();
            }
        }

        /// <summary>
        /// Virtual, so a subclass can build a different display string; the Position setter calls
        /// it on each assignment.
        /// </summary>
        protected virtual void GenerateStringRepresentation()
        {
            this.StringRepresentation = this.Position.ToString();
        }

        public override string ToString()
        {
            return position.ToString();
        }
    }
}
