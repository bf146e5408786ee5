/*
 * Two plain workspace enums: the kinds of items a data adapter handles, from search requests and
 * results to GPS data and their points, and the GPX flavours of external applications. For
 * Unknown, CustomExternalApplication gives no writer.
 */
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
