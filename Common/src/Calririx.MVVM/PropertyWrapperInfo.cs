/*
 * Immutable description of one property on objects of type T: its name, delegates to read and
 * write it, a factory from object to object, and a flag named WrapNull, all fixed at construction.
 */
using System;

namespace Calririx.MVVM
{
    public class PropertyWrapperInfo<T>
    {
        public PropertyWrapperInfo(string propertyName, Func<T, object> getter, Action<T, object> setter, Func<object, object> wrapperFactory, bool wrapNull)
        {
            PropertyName = propertyName;
            Getter = getter;
            Setter = setter;
            WrapperFactory = wrapperFactory;
            WrapNull = wrapNull;
        }

        public string PropertyName { get; private set; }
        public Func<T, object> Getter { get; private set; }
        public Action<T, object> Setter { get; private set; }
        public Func<object, object> WrapperFactory { get; private set; }
        public bool WrapNull { get; private set; }
    }
}
