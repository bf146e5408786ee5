/*
 * Shared vocabulary for GPS data: three enums classify geocache size, geocache type and waypoint
 * symbol, and one interface lets a data item report its geographic extent into a BoundsBuilder
 * supplied by the caller. None of the enums give explicit values, so each member's number is its
 * position counted from zero, and the first member of each is its default.
 */
namespace Calririx.GpxExplorer.Data {
    
    
    /// <summary>
    /// GeocacheSize
    /// </summary>
    public enum GeocacheSize {
        
        /// <summary>
        /// NotChosen is 0, so a GeocacheSize field left unset reads as NotChosen rather than as a
        /// real size.
        /// </summary>
        NotChosen,
        
        /// <summary>
        /// Sizes then rise in declaration order, from Micro as 1 to Large as 4, so a comparison
        /// such as size &gt;= GeocacheSize.Small holds for Small, Regular and Large; inserting a
        /// member in the middle would shift those numbers.
        /// </summary>
        Micro,
        
        Small,
        
        Regular,
        
        Large,
    }
    
    
    /// <summary>
    /// GeocacheType
    /// </summary>
    public enum GeocacheType {
        
        /// <summary>
        /// Unknown is 0 and so is the default for any unassigned GeocacheType.
        /// </summary>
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
        
        /// <summary>
        /// Returns nothing: an implementation reports its extent only through the builder passed
        /// in, so the same builder can be handed to several items in turn.
        /// </summary>
        void GetBounds(BoundsBuilder builder);
    }
    
    
    /// <summary>
    /// WaypointSymbol
    /// </summary>
    public enum WaypointSymbol {
        
        /// <summary>
        /// Unknown is 0 and the default for an unset WaypointSymbol; the rest number upward in
        /// declaration order, so Flag_Blue is 1.
        /// </summary>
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
        
        /// <summary>
        /// The two-colour navaid members come long after Navaid_Violet, so their numbers are not
        /// contiguous with the single-colour Navaid group, and a numeric range test over that group
        /// would miss them.
        /// </summary>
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
        
        /// <summary>
        /// Zoo is the last member; a symbol appended after it leaves every existing number
        /// unchanged, while one inserted earlier renumbers all members that follow.
        /// </summary>
        Zoo,
    }
}
