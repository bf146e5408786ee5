/*
 * Gives access to the serialized GPX object behind a model object.
 */
namespace Calririx.GpxExplorer.Data.GPX {
    
    
    /// <summary>
    /// IGpxObject
    /// </summary>
    public interface IGpxObject {
        
        object GetUnderlayingObject();
    }
}
