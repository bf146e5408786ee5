/*
 * Pairs a reflected property with a settable counter that starts at 1 when the pair is created.
 */
using System.Reflection;

namespace Calririx.MVVM
{
    public class WatchedObjectInfo
    {
        public WatchedObjectInfo(PropertyInfo property)
        {
            this.Property = property;
            Count = 1;
        }

        public PropertyInfo Property { get; private set; }
        public int Count { get; set; }
    }
}
