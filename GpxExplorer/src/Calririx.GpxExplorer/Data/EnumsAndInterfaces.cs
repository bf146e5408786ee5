namespace Calririx.GpxExplorer.Data {
    
    
    /// <summary>
    /// GeocacheSize
    /// </summary>
    public enum GeocacheSize {
        
        NotChosen,
        
        Micro,
        
        Small,
        
        Regular,
        
        Large,
    }
    
    
    /// <summary>
    /// GeocacheType
    /// </summary>
    public enum GeocacheType {
        
        Unknown,
        
        Traditional,
        
        Multi,
        
        Puzzle,
        
        Wherigo,
        
        /// <summary>
        /// Event cache
        /// </summary>
        Event,
        
        MegaEvent,
        
        EarthCache,
        
        Webcam,
    }
    
    
    
    /// <summary>
    /// IGpsData
    /// </summary>
    public interface IGpsData {
        
        void GetBounds(BoundsBuilder builder);
    }
    
    
    /// <summary>
    /// WaypointSymbol
    /// </summary>
    public enum WaypointSymbol {
        
        Unknown,
        
        Flag_Blue,
        
        Flag_Green,
        
        Flag_Red,
        
        Civil,
        
        Pin_Blue,
        
        Pin_Green,
        
        Pin_Red,
        
        Golf_Course,
        
        Block_Blue,
        
        Block_Green,
        
        Block_Red,
        
        Stadium,
        
        Navaid_Blue,
        
        Navaid_Green,
        
        Navaid_Red,
        
        Navaid_White,
        
        Navaid_Amber,
        
        Navaid_Black,
        
        Navaid_Orange,
        
        Navaid_Violet,
        
        City_Small,
        
        City_Medium,
        
        City_Large,
        
        Crossing,
        
        Residence,
        
        Fishing_Hot_Spot_Facility,
        
        Lodge,
        
        Museum,
        
        Campground,
        
        Trail_Head,
        
        Park,
        
        Forest,
        
        Summit,
        
        Fishing_Area,
        
        Geocache,
        
        Geocache_Found,
        
        Picnic_Area,
        
        Restroom,
        
        Shower,
        
        Beach,
        
        RV_Park,
        
        Scenic_Area,
        
        Ski_Resort,
        
        Swimming_Area,
        
        Skiing_Area,
        
        Bike_Trail,
        
        Drinking_Water,
        
        Tunnel,
        
        Parachute_Area,
        
        Glider_Area,
        
        Ultralight_Area,
        
        Upland_Game,
        
        Waterfowl,
        
        Furbearer,
        
        Big_Game,
        
        Small_Game,
        
        Covey,
        
        Cover,
        
        Treed_Quarry,
        
        Water_Source,
        
        Food_Source,
        
        Animal_Tracks,
        
        Blood_Trail,
        
        Truck,
        
        ATV,
        
        Blind,
        
        Tree_Stand,
        
        Anchor,
        
        Man_Overboard,
        
        Diver_Down_Flag_1,
        
        Diver_Down_Flag_2,
        
        Skull_and_Crossbones,
        
        Light,
        
        Buoy_White,
        
        Shipwreck,
        
        Radio_Beacon,
        
        Horn,
        
        Controlled_Area,
        
        Restricted_Area,
        
        Danger_Area,
        
        Restaurant,
        
        Bridge,
        
        Dam,
        
        Boat_Ramp,
        
        Gas_Station,
        
        Building,
        
        Church,
        
        Cemetery,
        
        Tall_Tower,
        
        Short_Tower,
        
        Oil_Field,
        
        Mine,
        
        School,
        
        Police_Station,
        
        Bell,
        
        Car,
        
        Car_Rental,
        
        Car_Repair,
        
        Convenience_Store,
        
        Scales,
        
        Airport,
        
        Truck_Stop,
        
        Wrecker,
        
        Toll_Booth,
        
        Lodging,
        
        Parking_Area,
        
        Navaid_GreenWhite,
        
        Navaid_GreenRed,
        
        Navaid_RedGreen,
        
        Navaid_RedWhite,
        
        Navaid_WhiteGreen,
        
        Navaid_WhiteRed,
        
        Shopping_Center,
        
        Telephone,
        
        Information,
        
        Fitness_Center,
        
        Ice_Skating,
        
        Medical_Facility,
        
        Pharmacy,
        
        Bank,
        
        Bar,
        
        Department_Store,
        
        Movie_Theater,
        
        Fast_Food,
        
        Pizza,
        
        Live_Theater,
        
        Post_Office,
        
        Ball_Park,
        
        Bowling,
        
        Amusement_Park,
        
        Zoo,
    }
}
namespace Calririx.GpxExplorer.Data.GPX {
    
    
    /// <summary>
    /// IGpxObject
    /// </summary>
    public interface IGpxObject {
        
        object GetUnderlayingObject();
    }
}
namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
    public enum DisplayColor_t {
        
        /// <remarks/>
        Black,
        
        /// <remarks/>
        DarkRed,
        
        /// <remarks/>
        DarkGreen,
        
        /// <remarks/>
        DarkYellow,
        
        /// <remarks/>
        DarkBlue,
        
        /// <remarks/>
        DarkMagenta,
        
        /// <remarks/>
        DarkCyan,
        
        /// <remarks/>
        LightGray,
        
        /// <remarks/>
        DarkGray,
        
        /// <remarks/>
        Red,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        Yellow,
        
        /// <remarks/>
        Blue,
        
        /// <remarks/>
        Magenta,
        
        /// <remarks/>
        Cyan,
        
        /// <remarks/>
        White,
        
        /// <remarks/>
        Transparent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
    public enum DisplayMode_t {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
    public enum DisplayMode_t_v1 {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v2")]
    public enum DisplayMode_t_v2 {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <summary>
    /// GarminExtensionVersions
    /// </summary>
    public enum GarminExtensionVersions {
        
        v1 = 1,
        
        v2 = 2,
        
        v3 = 4,
    }
    
    /// <summary>
    /// GpxVersion
    /// </summary>
    public enum GpxVersion {
        
        v1_0 = 1,
        
        v1_1 = 2,
    }
    
    /// <summary>
    /// GroundspeakExtensionVersions
    /// </summary>
    public enum GroundspeakExtensionVersions {
        
        v1_0 = 1,
        
        v1_1 = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public enum fixType {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2d")]
        Item2d,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3d")]
        Item3d,
        
        /// <remarks/>
        dgps,
        
        /// <remarks/>
        pps,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/0")]
    public enum fixType1_0 {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2d")]
        _2d,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3d")]
        _3d,
        
        /// <remarks/>
        dgps,
        
        /// <remarks/>
        pps,
    }
}
namespace Calririx.GpxExplorer.Data.ImportExport {
    
    
    /// <summary>
    /// IDataReader
    /// </summary>
    public interface IDataReader {
        
        Calririx.GpxExplorer.Data.ImportExport.DataReaderResult Load(System.IO.Stream data);
    }
    
    
    /// <summary>
    /// IDataWriter
    /// </summary>
    public interface IDataWriter {
        
        void Write(System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.ViewModel.WaypointVM> waypoints, System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.ViewModel.RouteVM> routes, System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.ViewModel.TrackVM> tracks, System.IO.Stream target);
    }
}
namespace Calririx.GpxExplorer.Localization {
    
    
    /// <summary>
    /// ILocalizationDataProvider
    /// </summary>
    public interface ILocalizationDataProvider {
        
        System.Collections.Generic.IDictionary<string, string> GetStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        System.Collections.Generic.IDictionary<string, string> GetCustomStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        void UpdateCustomStrings(Calririx.GpxExplorer.Localization.IsoLanguageName language, System.Collections.Generic.IDictionary<string, string> strings);
        
        Calririx.GpxExplorer.Localization.IsoLanguageName GetNearestAvailableLanguage(Calririx.GpxExplorer.Localization.IsoLanguageName language);
        
        System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.Localization.IsoLanguageName> GetAvailableLanguages();
    }
}
namespace Calririx.GpxExplorer.ViewModel {
    
    
    /// <summary>
    /// AttributeValueState
    /// </summary>
    public enum AttributeValueState : byte {
        
        ValueUnset,
        
        ValueAvailable,
        
        ValueGuessed,
        
        ValueUnavailable,
    }
    
    /// <summary>
    /// ElevationExtreme
    /// </summary>
    public enum ElevationExtreme : byte {
        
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
        
        System.Collections.Generic.IEnumerable<Calririx.GpxExplorer.Computing.FindPositionResult> FindPosition(Calririx.GpxExplorer.ViewModel.IPoint position, Calririx.GpxExplorer.Computing.FindPositionArgs args);
        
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
        
        None,
        
        FirstInTrack,
        
        FirstInSegment,
        
        LastInTrack,
        
        LastInSegment,
    }
}
namespace Calririx.GpxExplorer.Workspace {
    
    
    /// <summary>
    /// DataAdapterItemType
    /// </summary>
    public enum DataAdapterItemType {
        
        Unknown,
        
        SearchPositionRequest,
        
        SearchTimeRequest,
        
        SearchPositionResult,
        
        SearchTimeResult,
        
        SearchWaypointResult,
        
        SearchPhotoResult,
        
        LocatedPhoto,
        
        Waypoint,
        
        Route,
        
        Track,
        
        RoutePoint,
        
        TrackPoint,
    }
    
    /// <summary>
    /// ExternalApplicationType
    /// </summary>
    public enum ExternalApplicationType {
        
        Unknown,
        
        DefaultGpx,
        
        GcGpx,
    }
}
