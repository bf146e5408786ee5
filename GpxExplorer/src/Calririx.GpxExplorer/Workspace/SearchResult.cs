using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Workspace {
    /// <summary>
    /// Base for one search hit: the item searched for, the raw find result and the searchable path
    /// it was found in. The setters are protected, and the subclasses fill them in their
    /// constructors.
    /// </summary>
    public abstract class SearchResult {

        #region properties

        private object searchedItem;
        public object SearchedItem {
            get { return searchedItem; }
            protected set { searchedItem = value; }
        }

        private FindResult originalResult;
        public FindResult OriginalResult {
            get { return originalResult; }
            protected set { originalResult = value; }
        }

        private ISearchablePath foundIn;
        public ISearchablePath FoundIn {
            get { return foundIn; }
            protected set { foundIn = value; }
        }

        #endregion

        #region constructors

        protected SearchResult() { }

        #endregion

    }

    /// <summary>
    /// Hit for a position search. It wraps a FindPositionResult and lets callers tell whether the
    /// searched item was a search request, a waypoint or a photo.
    /// </summary>
    public class SearchPositionResult : SearchResult{

        public SearchPositionResult(FindPositionResult result, object item, ISearchablePath foundIn) {
            OriginalResult = result;
            SearchedItem = item;
            FoundIn = foundIn;
        }

        /// <summary>
        /// Null when the searched item is not an IPoint.
        /// </summary>
        public IPoint SearchedItemTyped { get { return SearchedItem as IPoint; } }
        /// <summary>
        /// Each of these flags is a type test on the searched item, so at most one of the three is
        /// true for a given item.
        /// </summary>
        public bool IsSearchRequest { get { return SearchedItem is SearchRequest; } }
        public bool IsWaypoint { get { return SearchedItem is WaypointVM; } }
        public bool IsPhoto { get { return SearchedItem is LocatedPhoto; } }
    }

    /// <summary>
    /// Hit for a date-time search, pairing a FindTimeResult with the date-time request that
    /// produced it.
    /// </summary>
    public class SearchDateTimeResult : SearchResult {

        public SearchDateTimeResult(FindTimeResult result, SearchDateTimeRequest item, ISearchablePath foundIn) {
            OriginalResult = result;
            SearchedItem = item;
            FoundIn = foundIn;
        }

        public FindTimeResult OriginalResultTyped {
            // The direct cast holds because the constructor stores a FindTimeResult and nothing in
            // this class replaces it.
            get { return (FindTimeResult)OriginalResult; }
        }

        public SearchDateTimeRequest SearchedItemTyped { get { return SearchedItem as SearchDateTimeRequest; } }
    }
}
