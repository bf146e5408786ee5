/*
 * Shared view-model types: byte-backed enums for an attribute value's state, elevation extremes
 * and point flags, plain enums for track point attributes, and interfaces for items that can be
 * selected, hidden or positioned. Further interfaces cover paths searchable by position or time,
 * holders of search results, and track point values.
 */
namespace Calririx.GpxExplorer.ViewModel {
    
    
    /// <summary>
    /// AttributeValueState
    /// </summary>
    public enum AttributeValueState : byte {
        
        /// <summary>
        /// ValueUnset is the first member (0), so it is the value a field of this type holds before
        /// anything sets it.
        /// </summary>
        ValueUnset,
        
        ValueAvailable,
        
        ValueGuessed,
        
        ValueUnavailable,
    }
    
    /// <summary>
    /// ElevationExtreme
    /// </summary>
    public enum ElevationExtreme : byte {
        
        /// <summary>
        /// None is 0, the default of an ElevationExtreme that was never set.
        /// </summary>
        None,
        
        Maximum,
        
        Minimum,
    }
    
    /// <summary>
    /// IHideable
    /// </summary>
    public interface IHideable {
        
        bool IsVisible { get; set; }
    }
    
    /// <summary>
    /// IPoint
    /// </summary>
    public interface IPoint {
        
        /// <summary>
        /// The position accessor that path searches work on. RouteVM passes its points as IPoint to
        /// FindPositionHelper and reads the searched position through this method.
        /// </summary>
        Calririx.Common.GpsCoordinates GetPos();
    }
    
    /// <summary>
    /// ISearchResults
    /// </summary>
    public interface ISearchResults {
        
        Calririx.MVVM.ObservableCollectionEx<Calririx.GpxExplorer.Workspace.SearchResult> SearchResults { get; set; }
    }
    
    /// <summary>
    /// ISearchablePath
    /// </summary>
    public interface ISearchablePath {
        
        /// <summary>
        /// RouteVM's implementation hands all of its points to FindPositionHelper as one sequence
        /// and returns the helper's results for the given position.
        /// </summary>
        System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.Computing.FindPositionResult> FindPosition(Calririx.GpxExplorer.ViewModel.IPoint position, Calririx.GpxExplorer.Computing.FindPositionArgs args);
        
        /// <summary>
        /// In RouteVM, returns the two consecutive points whose times enclose dateTime, with the
        /// fraction between them. It returns null when no pair encloses it or when a point without
        /// a time is reached. RouteVM does not use searchInGaps.
        /// </summary>
        Calririx.GpxExplorer.Computing.FindTimeResult FindTime(System.DateTime dateTime, bool searchInGaps);
    }
    
    /// <summary>
    /// ISelectable
    /// </summary>
    public interface ISelectable {
        
        bool IsSelected { get; set; }
    }
    
    /// <summary>
    /// ITrackPoint
    /// </summary>
    public interface ITrackPoint {
        
        /// <summary>
        /// Time, Elevation, Distance, Duration and the rise/fall values are get-only through this
        /// interface. The Joined deltas, speeds, slope and acceleration have setters, so code
        /// holding an ITrackPoint can assign those derived values.
        /// </summary>
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<System.DateTime> Time { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> Elevation { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> Distance { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> DistanceJoined { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> DistanceDeltaJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Speed> VerticalSpeedJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Speed> SpeedJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Slope> SlopeJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<System.TimeSpan> Duration { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<System.TimeSpan> DurationJoined { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<System.TimeSpan> DurationDeltaJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Acceleration> AccelerationJoined { get; set; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> Rised { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> Fallen { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> RisedJoined { get; }
        
        Calririx.GpxExplorer.ViewModel.TrackPointAttributeValue<Calririx.Common.Distance> FallenJoined { get; }
        
        /// <summary>
        /// The Has flags are write-only here: code using this interface can set them but cannot
        /// read them back.
        /// </summary>
        bool HasDurationDelta { set; }
        
        bool HasSlope { set; }
        
        bool HasSpeed { set; }
        
        bool HasAcceleration { set; }
        
        bool HasVerticalSpeed { set; }
    }
    
    /// <summary>
    /// TrackPointAttribute
    /// </summary>
    public enum TrackPointAttribute {
        
        /// <summary>
        /// Members are numbered 0 to 12 in declaration order, so inserting or reordering members
        /// changes any value stored or compared as an integer.
        /// </summary>
        Distance,
        
        DistanceDelta,
        
        Duration,
        
        DurationDelta,
        
        DateTime,
        
        Elevation,
        
        Rised,
        
        Fallen,
        
        Speed,
        
        VerticalSpeed,
        
        Acceleration,
        
        Slope,
        
        Azimuth,
    }
    
    /// <summary>
    /// TrackPointAttributeType
    /// </summary>
    public enum TrackPointAttributeType {
        
        Type1,
        
        Type2,
        
        Type3,
    }
    
    /// <summary>
    /// TrackPointFlag
    /// </summary>
    public enum TrackPointFlag : byte {
        
        /// <summary>
        /// Values run 0 to 4 and are not powers of two, so they do not combine as bit flags;
        /// LastInTrack (3) equals FirstInTrack | FirstInSegment.
        /// </summary>
        None,
        
        FirstInTrack,
        
        FirstInSegment,
        
        LastInTrack,
        
        LastInSegment,
    }
}
