/*
 * Turns data-model objects into drawable layer items, with subclasses supplying the 2D position of
 * each kind of object. The base class calls AddObject, RemoveObject, UpdateObject and
 * SetSelectedState with an item type, and AddObject dispatches on that type to a Process method.
 * Each Process method projects the points and drops those without a usable position via
 * ValidatePoint. It hands the rest to the matching layer and records the object's bounds in
 * shownObjects, or its photo reference in photosD. RemoveObject relies on those two dictionaries
 * to know what was drawn, and UpdateObject is a remove followed by an add.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Calririx.GpxExplorer.ViewModel;
using Calririx.CoordinateSystem2D;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.GpxExplorer.Data;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Workspace
{
    public abstract class DataAdapter : DataAdapterBase
    {
        /// <summary>
        /// Line width copied into every graph style, for routes and tracks alike.
        /// </summary>
        private double thickness;
        /// <summary>
        /// When false, the last point of each track segment is marked Interrupt, so the series
        /// breaks between segments.
        /// </summary>
        private bool fillGaps;
        /// <summary>
        /// Turns on per-point z values from HighlightedAttribute and the faded LowColor in the
        /// track style.
        /// </summary>
        private bool colorHighlight;
        /// <summary>
        /// Kept within 0..1 by the property; the default 0.5 gives a LowColor alpha of 127.
        /// </summary>
        private double colorHighlightLevel = 0.5;
        /// <summary>
        /// Attribute whose values become the z of each track point; its Type also decides whether
        /// the track is drawn with a gradient.
        /// </summary>
        private TrackPointAttributeInfo highlightedAttribute;
        /// <summary>
        /// When true, the neighbours of a track point are looked up across segment boundaries, and
        /// the flag is passed on to attribute lookups.
        /// </summary>
        private bool includeGaps;

        /*
         * Abstraktni metody vytvarejici prevod 3D souradnic na 2D
         */
        protected abstract Point? GetSearchRequestPosition(SearchRequest request);
        /// <summary>
        /// Each position method returns null when the object has no 2D position, and the callers
        /// then skip that object.
        /// </summary>
        protected abstract Point? GetSearchResultPosition(SearchResult result);
        protected abstract Point? GetPhotoPosition(LocatedPhoto photo);
        protected abstract Point? GetWaypointPosition(WaypointVM waypoint);
        /// <summary>
        /// The neighbours are passed so a projection can depend on them; they are null at the ends
        /// of a route or segment, and at a segment gap unless gaps are included.
        /// </summary>
        protected abstract Point? GetTrackPointPosition(TrackVM track, TrackPointVM previous, TrackPointVM current, TrackPointVM next);
        protected abstract Point? GetRoutePointPosition(RouteVM route, RoutePointVM previous, RoutePointVM current, RoutePointVM next);

        // kazde data serie v grafu ma mit konstantu a tahle metoda urcuje jeji hodnotu
        protected abstract AxisOrientation? GetGraphConstantInfo(RouteVM route);
        /// <summary>
        /// Both overloads provide the axis constant that goes into each series' GraphDataInfo.
        /// </summary>
        protected abstract AxisOrientation? GetGraphConstantInfo(TrackVM track);

        public DataAdapter(DataModel model, SearchService searchService, DataView view)
            : base(model, searchService, view)
        {

        }

        /// <summary>
        /// Protected so that only subclasses set it; it invalidates without an item type because
        /// both routes and tracks read it.
        /// </summary>
        protected double Thickness
        {
            get { return thickness; }
            set { thickness = value; Invalidate(); }
        }

        /// <summary>
        /// Only track series read this flag, so only tracks are invalidated; the same holds for the
        /// track settings below.
        /// </summary>
        public bool FillGaps
        {
            get { return fillGaps; }
            set { fillGaps = value; Invalidate(DataAdapterItemType.Track); }
        }

        public bool ColorHighlight
        {
            get { return colorHighlight; }
            set { colorHighlight = value; Invalidate(DataAdapterItemType.Track); }
        }

        /// <summary>
        /// Úroveň zvýraznění, rozmezí od 0 do 1.
        /// </summary>
        public double ColorHighlightLevel
        {
            get { return colorHighlightLevel; }
            set
            {
                // Out-of-range values throw before anything changes. The level only matters while
                // ColorHighlight is on, so no redraw is requested otherwise.
                if (value < 0 || value > 1) throw new ArgumentException("ColorHighlightLevel musí být od 0 do 1.");
                colorHighlightLevel = value;
                if (colorHighlight) Invalidate(DataAdapterItemType.Track);
            }
        }

        public TrackPointAttributeInfo HighlightedAttribute
        {
            get { return highlightedAttribute; }
            set { highlightedAttribute = value; Invalidate(DataAdapterItemType.Track); }
        }

        public bool IncludeGaps
        {
            get { return includeGaps; }
            set { includeGaps = value; Invalidate(DataAdapterItemType.Track); }
        }
        
        /// <summary>
        /// Spocita bounding box z objektu na vykreslene plose.
        /// </summary>
        public void GetBoundingBox(BoundsBuilder builder, IEnumerable<object> items)
        {
            Bounds b;
            foreach (object o in items)
            {
                // Items that were never drawn, such as photos or points without a position, are
                // missing from shownObjects and add nothing.
                if (shownObjects.TryGetValue(o, out b)) builder.Add(b);
            }
        }

        /// <summary>
        /// Spocita od vsech objektu.
        /// </summary>
        public Bounds? GetBoundingBox()
        {
            BoundsBuilder builder = new BoundsBuilder();
            foreach (Bounds b in shownObjects.Values)
            {
                builder.Add(b);
            }
            // Returns null rather than an empty box when nothing is drawn.
            if (builder.IsEmpty) return null;
            return builder.GetBounds();
        }

        /// <summary>
        /// Obsahuje vsechno, co je prave na plohe, cili ne aktualni data, ale zaznamy jejich posledniho vykresleni.
        /// </summary>
        protected Dictionary<object, Bounds> shownObjects = new Dictionary<object, Bounds>();

        /// <summary>
        /// Photos and photo search results are tracked here instead of in shownObjects, keyed by
        /// the model object, so that RemoveObject can find the PhotoRef that was handed to Photos.
        /// </summary>
        protected Dictionary<object, PhotoRef> photosD = new Dictionary<object,PhotoRef>();

        // data pridavaji a vyjimaji metody zdedene z DataAdapterBase
        #region Data handling methods

        protected override void AddObject(object obj, DataAdapterItemType type)
        {
            // Every listed type goes to exactly one handler, and the casts assume obj matches its
            // type; Unknown and any unlisted value throw.
            switch (type)
            {
                case DataAdapterItemType.Unknown: throw new Exception("Unknown DataAdapterItemType"); // guarantee

                case DataAdapterItemType.SearchPositionRequest: ProcessSearchRequest((SearchRequest)obj); break;
                case DataAdapterItemType.SearchTimeRequest: ProcessSearchRequest((SearchRequest)obj); break;
                case DataAdapterItemType.SearchPositionResult: ProcessSearchResult((SearchResult)obj); break;
                case DataAdapterItemType.SearchTimeResult: ProcessSearchResult((SearchResult)obj); break;
                case DataAdapterItemType.SearchWaypointResult: ProcessSearchWaypointResult((SearchPositionResult)obj); break;
                case DataAdapterItemType.SearchPhotoResult: ProcessSearchPhotoResult((SearchPositionResult)obj); break;
                case DataAdapterItemType.LocatedPhoto: ProcessLocatedPhoto((LocatedPhoto)obj); break;
                case DataAdapterItemType.Waypoint: ProcessWaypoint((WaypointVM)obj); break;
                case DataAdapterItemType.Route: ProcessRoute((RouteVM)obj); break;
                case DataAdapterItemType.Track: ProcessTrack((TrackVM)obj); break;
                case DataAdapterItemType.RoutePoint: ProcessRoutePoint((RoutePointVM)obj); break;
                case DataAdapterItemType.TrackPoint: ProcessTrackPoint((TrackPointVM)obj); break;

                default: throw new Exception("Unknown DataAdapterItemType");
            }
        }

        /// <summary>
        /// Builds one series for the whole track from each point that has a finite z and a valid
        /// position, then stores the track's bounds. shownObjects.Add throws if the track is
        /// already present, so a redraw must go through UpdateObject.
        /// </summary>
        protected virtual void ProcessTrack(TrackVM track)
        {
            TrackPointVM previous = null;
            TrackPointVM next = null;
            TrackPointVM point = null;
            BoundsBuilder area = new BoundsBuilder();
            List<GraphPoint> locations = new List<GraphPoint>();
            GraphPoint? lastGraphPoint = null;
            double? minZ = null;
            double? maxZ = null;

            CollectionWrapper<TrackSegment, TrackSegmentVM> segs = track.Segments;
            for (int s = 0; s < segs.Count; s++)
            {
                TrackSegmentVM seg = segs[s];
                CollectionWrapper<TrackPoint, TrackPointVM> points = seg.Points;
                for (int i = 0; i < points.Count; i++)
                {
                    point = points[i];
                    // At a segment boundary the neighbour comes from the adjacent segment only
                    // when gaps are included; for segments [A,B] and [C], C gets previous B only
                    // if IncludeGaps is true.
                    if (i > 0) previous = points[i - 1];
                    else if (s > 0 && IncludeGaps) previous = segs[s - 1].Points.Last();
                    else previous = null;
                    if (i < points.Count - 1) next = points[i + 1];
                    else if (s < segs.Count - 1 && includeGaps) next = segs[s+1].Points.First();
                    else next = null;

                    // With highlighting off this is 1 for every point, so minZ and maxZ both end
                    // up as 1.
                    double? z = GetZValue(track, previous, point, next); // zpracovani barvy

                    // v pripade vypoctu z jsou mozne data bez sufucu, proto se osetruje
                    if (z.HasValue && !double.IsInfinity(z.Value))
                    {
                        // Points with no z or an infinite z are left out of the series entirely,
                        // not merely left uncoloured.
                        if (!minZ.HasValue || z.Value < minZ) minZ = z.Value;
                        if (!maxZ.HasValue || z > maxZ) maxZ = z.Value;

                        Point? loc = GetTrackPointPosition(track, previous, point, next);
                        if (ValidatePoint(ref loc)) // data, ktera nemaji poloz, nemaji smysl
                        {
                            // Each valid point waits one step in lastGraphPoint and is written out
                            // when the next valid point arrives, so the segment's final point is
                            // still pending after the inner loop.
                            if (lastGraphPoint != null)
                            {
                                locations.Add(lastGraphPoint.Value);
                                lastGraphPoint = null;
                            }
                            lastGraphPoint = new GraphPoint(loc.Value, z.Value, point);
                            area.AddPoint(loc.Value);
                        }
                    }
                }
                if (lastGraphPoint != null)
                {
                    GraphPoint last = lastGraphPoint.Value;
                    // GraphPoint is a value type, so a copy is changed and then added; Interrupt
                    // marks a break before the next segment unless FillGaps is on.
                    last.Interrupt = !FillGaps;
                    locations.Add(last);
                    lastGraphPoint = null;
                }
            }
           
            // With no usable z at all, the range falls back to 1..1.
            GraphDataInfo gdi = new GraphDataInfo(minZ ?? 1, maxZ ?? 1, GetGraphConstantInfo(track));
            Tracks.AddDataSerie(track, track, locations, gdi, CreateGraphStyle(track));

            // This entry is what RemoveObject checks and GetBoundingBox reads.
            shownObjects.Add(track, area.GetBounds());
        }

        
        /// <summary>
        /// Returns 1 when highlighting is off; otherwise it returns the attribute value of current,
        /// or null when there is none. For a Type2 attribute whose value is unset on current, the
        /// next point's value is used instead: with A unset and B = 5, A gets z 5.
        /// </summary>
        protected double? GetZValue(TrackVM track, TrackPointVM previous, TrackPointVM current, TrackPointVM next)
        {
            if (!ColorHighlight) return 1;

            TrackPointAttributeValue<double> attrValue = current.GetAttributeValue(HighlightedAttribute, includeGaps);
            // reseni bodu bez hodnoty, nevim, jak je lepe
            // medodou je nastavit barvu prvniho firenu bodu vyplnovanemu bodu, nebo jako nasledujiciho, nebo nevim jak jinak
            // toto je typ vypoctu, kdy se pouziva hodnota nasledujiciho bodu
            if (attrValue.State == AttributeValueState.ValueUnset && HighlightedAttribute.Type == TrackPointAttributeType.Type2 && next != null
                && next.GetAttributeValue(HighlightedAttribute, includeGaps).HasValue)
                return next.GetAttributeValue(HighlightedAttribute, includeGaps).Value;
            else if (attrValue.HasValue) return attrValue.Value;
            else return null;
        }
        
        /// <summary>
        /// Routes are never highlighted, so every point gets z 1 and the range is 1..1. Points
        /// without a valid position are dropped without breaking the series.
        /// </summary>
        private void ProcessRoute(RouteVM route)
        {
            List<GraphPoint> points = new List<GraphPoint>();
            BoundsBuilder area = new BoundsBuilder();
            CollectionWrapper<RoutePoint, RoutePointVM> coll = route.Points;
            RoutePointVM prev=null, next=null, cur=null;
            for (int i = 0; i < coll.Count; i++)
            {
                cur = coll[i];
                // Route neighbours never reach beyond the route's own point list.
                if (i == 0) prev = null; else prev = coll[i - 1];
                if (i == coll.Count-1) next = null; else next = coll[i + 1];
                Point? loc = GetRoutePointPosition(route, prev, cur, next);
                if (ValidatePoint(ref loc))
                {
                    points.Add(new GraphPoint(loc.Value, 1, cur));
                    area.AddPoint(loc.Value);
                }
            }

            GraphDataInfo gdi = new GraphDataInfo(1, 1, GetGraphConstantInfo(route));
            Routes.AddDataSerie(route, route, points, gdi, CreateGraphStyle(route));

            shownObjects.Add(route, area.GetBounds());
        }

        
        private void ProcessTrackPoint(TrackPointVM trackPoint)
        {
            // A track point's parent is its segment, and the segment's parent is the track.
            TrackVM track = (TrackVM)trackPoint.Parent.Parent;
            TrackPointVM previous;
            TrackPointVM next;

            // Uses the same IncludeGaps rule as ProcessTrack, so the projection sees the same
            // neighbours whether the point is drawn alone or in the series.
            FindPreviousNext(trackPoint, out previous, out next, IncludeGaps);
            Point? location = GetTrackPointPosition(track, previous, trackPoint, next);
            if (!ValidatePoint(ref location)) return;
            TrackPoints.AddPoint(trackPoint, trackPoint, location.Value, view.TrackPointStyle);
            // A single location gives a zero-size bounds entry.
            shownObjects.Add(trackPoint, new Bounds(location.Value));
        }

        private void ProcessRoutePoint(RoutePointVM routePoint)
        {
            RouteVM route = (RouteVM)routePoint.Parent;
            RoutePointVM previous;
            RoutePointVM next;

            FindPreviousNext(routePoint, out previous, out next);
            Point? location = GetRoutePointPosition(route, previous, routePoint, next);
            if (!ValidatePoint(ref location)) return;
            RoutePoints.AddPoint(routePoint, routePoint, location.Value, view.RoutePointStyle);
            shownObjects.Add(routePoint, new Bounds(location.Value));
        }

        /// <summary>
        /// Finds the point by reference, so two distinct but equal points are not confused; the
        /// neighbours are the adjacent items of route.Points, or null at either end.
        /// </summary>
        private void FindPreviousNext(RoutePointVM routePoint, out RoutePointVM previous, out RoutePointVM next)
        {
            RouteVM route = routePoint.Parent as RouteVM;
            CollectionWrapper<RoutePoint, RoutePointVM> coll = route.Points;
            int i = 0;
            for (int j = 0; j < coll.Count; j++)
            {
                if (object.ReferenceEquals(coll[j], routePoint))
                {
                    i = j;
                    break;
                }
            }
            if (i == 0) previous = null;
            else previous = coll[i - 1];
            if (i == (route.Points.Count - 1)) next = null;
            else next = coll[i + 1];
        }

        /// <summary>
        /// With joined, the points of all segments come from GetAllPoints, so the neighbours can
        /// cross segment boundaries; otherwise only the point's own segment is scanned.
        /// </summary>
        private void FindPreviousNext(TrackPointVM trackPoint, out TrackPointVM previous, out TrackPointVM next, bool joined)
        {
            TrackSegmentVM segment = trackPoint.Parent as TrackSegmentVM;
            IEnumerable<TrackPointVM> points;
            // pokud mam mezeri propojit, potrebuji vsechny prvky z tracku, to je trochu pomalejsi, takze se jinak nedela
            if (joined) points = (segment.Parent as TrackVM).GetAllPoints();
            else points = segment.Points;
            TrackPointVM p = null, pr = null, ne = null;
            // Sliding window: after each step ne is the newest element, pr the one before it and p
            // the one before that, and a match on pr yields p and ne. For [A,B,C] with target B,
            // the third step has p=A, pr=B, ne=C.
            foreach (TrackPointVM x in points)
            {
                p = pr;
                pr = ne;
                ne = x;
                if (object.ReferenceEquals(pr, trackPoint))
                {
                    previous = p;
                    next = ne;
                    return;
                }
            }
            // nemela by nastat, pokud je to poslednim bodem, pak pr nebude obsahovat trackPoint, tudiz by to melo vyhodit vyjimku, coz ale nechci
            if (object.ReferenceEquals(ne, trackPoint))
            { previous = pr; next = null; return; }
            else throw new Exception("Bod nebyl nalezen");
        }
            
        /// <summary>
        /// Waypoints without a valid position are not added anywhere, which is why RemoveObject may
        /// be called for objects it never drew.
        /// </summary>
        private void ProcessWaypoint(WaypointVM wp)
        {
            Point? loc = GetWaypointPosition(wp);
            if(!ValidatePoint(ref loc)) return;
            Points.AddPoint(wp, wp, loc.Value, view.WaypointStyle);
            shownObjects.Add(wp, new Bounds(loc.Value));
        }

        /// <summary>
        /// The photo is placed at the search result's position and keyed by the result, so it is a
        /// separate entry from the same photo shown as a LocatedPhoto.
        /// </summary>
        private void ProcessSearchPhotoResult(SearchPositionResult result)
        {
            Point? loc = GetSearchResultPosition(result);
            if(!ValidatePoint(ref loc)) return;
            PhotoRef photoRef = new PhotoRef((LocatedPhoto)result.SearchedItem, loc.Value);
            // Dictionary.Add throws on a key that is already present, so each result must be
            // removed before it is added again.
            photosD.Add(result, photoRef);
            Photos.Add(photoRef);
        }

        private void ProcessSearchWaypointResult(SearchPositionResult result)
        {
            Point? loc = GetSearchResultPosition(result);
            if(!ValidatePoint(ref loc)) return;
            Points.AddPoint(result, result, loc.Value, view.WaypointStyle);
            shownObjects.Add(result, new Bounds(loc.Value));            
        }

        private void ProcessLocatedPhoto(LocatedPhoto photo)
        {
            Point? loc = GetPhotoPosition(photo);
            if(!ValidatePoint(ref loc)) return;
            PhotoRef photoRef = new PhotoRef(photo, loc.Value);
            photosD.Add(photo, photoRef);
            Photos.Add(photoRef);
        }

        private void ProcessSearchResult(SearchResult searchResult)
        {
            Point? loc = GetSearchResultPosition(searchResult);
            if(!ValidatePoint(ref loc)) return;
            SearchResults.AddPoint(searchResult, searchResult, loc.Value, view.SearchPointStyle);
            shownObjects.Add(searchResult, new Bounds(loc.Value));
        }

        /// <summary>
        /// Requests share the SearchResults layer and style with the results.
        /// </summary>
        private void ProcessSearchRequest(SearchRequest obj)
        {
            Point? loc = GetSearchRequestPosition(obj);
            if(!ValidatePoint(ref loc)) return;
            SearchResults.AddPoint(obj, obj, loc.Value, view.SearchPointStyle);
            shownObjects.Add(obj, new Bounds(loc.Value));
        }


        /// <summary>
        /// Removal is keyed by the same object that was added. Objects skipped for lack of a
        /// position are in neither dictionary, so the method returns before the switch.
        /// </summary>
        protected override void RemoveObject(object obj, DataAdapterItemType type)
        {
            // tohle je obcas volano zbytecne v situacich, kdy neni zareagovano na bod, protoze neslo spocitat jeho souradnici
            if (!shownObjects.ContainsKey(obj) && !photosD.ContainsKey(obj)) return;

            switch (type)
            {
                case DataAdapterItemType.SearchPositionRequest:
                case DataAdapterItemType.SearchTimeRequest:
                case DataAdapterItemType.SearchPositionResult:
                case DataAdapterItemType.SearchTimeResult:
                    SearchResults.DeletePoint(obj);
                    break;

                case DataAdapterItemType.SearchWaypointResult:
                case DataAdapterItemType.Waypoint:
                    Points.DeletePoint(obj);
                    break;

                case DataAdapterItemType.SearchPhotoResult:
                case DataAdapterItemType.LocatedPhoto:
                    // GetPhotoRef also drops the entry from photosD, so the shownObjects.Remove
                    // below finds nothing for photos.
                    Photos.Remove(GetPhotoRef(obj));
                    break;

                case DataAdapterItemType.Route:
                    Routes.RemoveDataSerie(obj);
                    break;

                case DataAdapterItemType.Track:
                    Tracks.RemoveDataSerie(obj);
                    break;

                case DataAdapterItemType.RoutePoint:
                    RoutePoints.DeletePoint(obj);
                    break;

                case DataAdapterItemType.TrackPoint:
                    TrackPoints.DeletePoint(obj);
                    break;

                default: throw new Exception("Unknown DataAdapterItemType");
            }

            // Dictionary.Remove returns false for a missing key instead of throwing.
            shownObjects.Remove(obj);            
        }

        /// <summary>
        /// The indexer throws KeyNotFoundException for a missing key; RemoveObject checks photosD
        /// before calling this.
        /// </summary>
        private PhotoRef GetPhotoRef(object photo)
        {
                PhotoRef pref = photosD[photo];
                photosD.Remove(photo);
                return pref;
        }

        /// <summary>
        /// Removing first keeps the Add calls in the Process methods from throwing on an existing
        /// key.
        /// </summary>
        protected override void UpdateObject(object obj, DataAdapterItemType type)
        {
            RemoveObject(obj, type);
            AddObject(obj, type);
        }        

        /// <summary>
        /// Only routes and tracks react to selection, because their style takes Highlight from
        /// IsSelected; all other types are ignored here.
        /// </summary>
        protected override void SetSelectedState(ISelectable obj, DataAdapterItemType type)
        {
            if (type == DataAdapterItemType.Route || type == DataAdapterItemType.Track)
            {
                // neaktualizovat data u neviditelnych roucht a track
                // data se aktualizuji, kdyz se zobrazi
                if(((IHideable)obj).IsVisible) UpdateObject(obj, type);
            }
        }

        #endregion
       
        /// <summary>
        /// Routes never fade: LowColor equals HighColor and no gradient is used.
        /// </summary>
        protected virtual GraphStyle CreateGraphStyle(RouteVM route)
        {
            GraphStyle gs = new GraphStyle();

            gs.Thickness = Thickness;
            gs.HighColor = route.Color;
            gs.Highlight = route.IsSelected;                

            gs.LowColor = route.Color;
            gs.UseGradient = false;

            return gs;
        }

        protected virtual GraphStyle CreateGraphStyle(TrackVM track)
        {
            GraphStyle gs = new GraphStyle();

            gs.Thickness = Thickness;
            gs.HighColor = track.Color;
            gs.Highlight = track.IsSelected;
            
            Color dg = track.Color; // dg means deffault graph color
            // Alpha of the faded colour: level 0.5 gives 255 − 127.5 = 127.5, which the byte cast
            // turns into 127; level 1 gives 0 and level 0 gives 255.
            double rozdil = 255 - colorHighlightLevel * 255;
            if (ColorHighlight) // pokud se highlightuji serie na zaklade nejake vypoctove veliciny
                gs.LowColor = Color.FromArgb((byte)rozdil, dg.R, dg.G, dg.B);
            else
                gs.LowColor = dg;

            // Type2 attributes are drawn without a gradient, matching GetZValue, which gives an
            // unset Type2 point the next point's value.
            gs.UseGradient = !(this.HighlightedAttribute.Type == TrackPointAttributeType.Type2);

            return gs;
        }



        /// <summary>
        /// Rejects null and NaN coordinates and clamps infinities to ±1E7, writing the result back
        /// through ref; for example, (+∞, 3) becomes (1E7, 3).
        /// </summary>
        private bool ValidatePoint(ref Point? input)
        {
            if (input == null) return false;
            if (double.IsNaN(input.Value.X) || double.IsNaN(input.Value.Y)) return false;
            if (double.IsPositiveInfinity(input.Value.X)) input = new Point(1E7, input.Value.Y);
            if (double.IsNegativeInfinity(input.Value.X)) input = new Point(-1E7, input.Value.Y);
            if (double.IsPositiveInfinity(input.Value.Y)) input = new Point(input.Value.X, 1E7);
            if (double.IsNegativeInfinity(input.Value.Y)) input = new Point(input.Value.X, -1E7);
            return true;
        }

        
    }
}
