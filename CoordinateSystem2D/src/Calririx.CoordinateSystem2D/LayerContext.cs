/*
 * Holds the Area2D that a layer belongs to; layers receive it through ILayer.SetContext.
 */
namespace Calririx.CoordinateSystem2D
{
    public class LayerContext
    {
        public LayerContext(Area2D parentArea)
        {
            this.ParentArea = parentArea;
        }
        public Area2D ParentArea { get; protected set; }
    }
}
