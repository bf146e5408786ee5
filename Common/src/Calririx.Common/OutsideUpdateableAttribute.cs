using System;

namespace Calririx.Common
{
    /// <summary>
    /// Indicates that the property can be updated outside the source with calling OnChanged().
    /// Used in the <see cref="Calririx.MVVM">Calririx.MVVM</see> assembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OutsideUpdateableAttribute : Attribute
    { }
}
