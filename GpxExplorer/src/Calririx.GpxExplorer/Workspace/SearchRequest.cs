/*
 * Abstract base for search requests. It holds the results collection, the SearchInGaps flag, two
 * colors and a display string. Two notifications are used: PropertyChanged for bindings, and
 * Changed when a search criterion changes. SearchInGaps raises both, while the colors raise only
 * PropertyChanged. Subclasses set StringRepresentation and call OnChanged from their own criterion
 * setters.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Workspace
{
    public abstract class SearchRequest : INotifyPropertyChanged, ISearchResults
    {
        /// <summary>
        /// Not initialized here, so it is null until someone assigns a collection.
        /// </summary>
        public Calririx.MVVM.ObservableCollectionEx<SearchResult> SearchResults { get; set; }

        private bool searchInGaps = false;
        public bool SearchInGaps 
        { 
            get { return searchInGaps; } 
            set { searchInGaps = value; OnPropertyChanged("SearchInGaps"); OnChanged(); }
        }

        private Color color1;
        public Color Color1
        {
            get { return color1; }
            // Raises only PropertyChanged, not Changed, so a color change is not reported as a
            // change of the search criteria.
            set { color1 = value; OnPropertyChanged("Color1"); }
        }

        private Color color2;
        public Color Color2
        {
            get { return color2; }
            set { color2 = value; OnPropertyChanged("Color2"); }
        }

        private string stringRepresentation;

        public string StringRepresentation
        {
            get { return stringRepresentation; }
            // The setter is protected, so only subclasses such as SearchPositionRequest can set
            // the display text.
            protected set { stringRepresentation = value; this.OnPropertyChanged("StringRepresentation"); }
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #endregion

        #region Changed

        public event EventHandler Changed;
        /// <summary>
        /// Called by criterion setters after PropertyChanged; raises nothing when no handler is
        /// attached.
        /// </summary>
        protected void OnChanged()
        {
            if (Changed != null)
            {
                Changed(this, EventArgs.Empty);
            }
        }
        #endregion
    }
}
