/*
 * Contracts for format readers and writers. A reader turns a stream into a DataReaderResult, and a
 * writer serializes waypoints, routes and tracks into a target stream.
 */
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
