using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;

namespace Calririx.MVVM
{
    /// <summary>
    /// Wrapper is a <see cref="DataItem">DataItem</see> module that is used for wrapping existing objects. To create property using a wrapper, the Wrapper must
    /// be defined as <see cref="PropertyWrapperInfo">PropertyWrapperInfo</see> using <see cref="WrapProperty(PropertyWrapperInfo)">WrapProperty</see> in a static 
    /// constructor.
    /// </summary>
    /// <typeparam name="T">Type of the wrapped object</typeparam>
    public class Wrapper<T> : DataItem, IWrapper<T>, IWrapper where T : INotifyPropertyChanged
    {
        // Item1: the class whose static constructor wrapped the property; its instances (and those of its subclasses) get the wrapper
        static List<Tuple<Type, PropertyWrapperInfo<T>>> wrappersInfo = new List<Tuple<Type, PropertyWrapperInfo<T>>>();
        /// <summary>
        /// The owner is taken from the class that declares the getter, so the getter has to be
        /// written in the wrapper class itself. The list is static, so each closed Wrapper&lt;T&gt;
        /// keeps its own registrations.
        /// </summary>
        protected static void WrapProperty(PropertyWrapperInfo<T> wrapperInfo)
        {
            // that class holds the getter written in its static constructor (a lambda is compiled into a class nested in it)
            Type owner = wrapperInfo.Getter.Method.DeclaringType;
            // Climb past every compiler-generated nesting level. A getter that is an ordinary
            // method stops at its own class.
            while (owner.IsNested && owner.IsDefined(typeof(CompilerGeneratedAttribute), false))
                owner = owner.DeclaringType;
            wrappersInfo.Add(Tuple.Create(owner, wrapperInfo));
        }

        IEnumerable<PropertyWrapperInfo<T>> WrappersInfo
        {
            // Registrations are filtered per instance, so a wrapper registered by a subclass
            // applies only to instances of that subclass and its descendants.
            get { return wrappersInfo.Where(w => w.Item1.IsInstanceOfType(this)).Select(w => w.Item2); }
        }

        /// <summary>
        /// Vrací wrapper
        /// </summary>
        /// <param name="propertyName">Název vlastnosti, získaný z nameof()</param>
        /// <returns>Wrapper vlastnosti</returns>
        protected object GetWrapper(string propertyName)
        {
            if (disposed)
                throw new InvalidOperationException("Metoda Release již byla zavolána, tento objekt byl uvolněn.");
            return wrappers[propertyName];
        }

        Dictionary<string, object> wrappers = new Dictionary<string, object>();
        /// <summary>
        /// Name of the property being set through SetWrapper, or null. It suppresses the echoes
        /// raised while that set runs.
        /// </summary>
        string propertyUpdating;

        /// <summary>
        /// The source is subscribed first; the wrappers are then built for every property
        /// registered for this runtime type.
        /// </summary>
        public Wrapper(T sourceObject)
        {
            this.source = sourceObject;
            sourceObject.PropertyChanged += sourceObject_PropertyChanged;
            foreach (var item in WrappersInfo)
            {
                wrappers.Add(item.PropertyName, this.CreateWrapper(item));
            }
            this.StartWatchingObject("Source", sourceObject);
        }

        /// <summary>
        /// Vloží daný wrapper
        /// </summary>
        /// <param name="name">Název vlastnosti, získaný z nameof()</param>
        /// <param name="wrapper">Nový wrapper</param>
        protected void SetWrapper(string name, IWrapper wrapper)
        {
            propertyUpdating = name;
            if (disposed)
                throw new InvalidOperationException("Metoda Release již byla zavolána, tento objekt byl uvolněn.");
            // The name must be a registered wrapped property; otherwise the dictionary lookup and
            // First below both throw.
            var oldValue = wrappers[name];
            this.ReleaseWrapper(oldValue);
            wrappers[name] = wrapper;
            this.StartWatchingObject(name, wrapper);
            var property = WrappersInfo.Where(w => w.PropertyName == name).First();
            // Writing to the source raises its PropertyChanged for this name. The handler ignores
            // it because propertyUpdating matches, so the wrapper just stored is not released and
            // rebuilt.
            property.Setter(source, wrapper.GetWrappedObjectUntyped());
            this.OnChanged(new ChangedEventArgs(this, this.GetPropertyInfo(name), oldValue, wrapper));
            this.OnPropertyChanged(name);
            propertyUpdating = null;
        }

        void sourceObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (propertyUpdating == e.PropertyName) return;
            object oldValue;
            // Only wrapped properties are rebuilt. The old wrapper is released before its
            // replacement is created.
            if (wrappers.TryGetValue(e.PropertyName, out oldValue))
            {
                this.ReleaseWrapper(oldValue);
                wrappers.Remove(e.PropertyName);
                wrappers.Add(e.PropertyName, this.CreateWrapper(e.PropertyName));
            }
        }

        private void ReleaseWrapper(object wrapper)
        {
            if (wrapper is IWrapper)
                (wrapper as IWrapper).Release();
            this.StopWatchingObject(wrapper);
        }

        private object CreateWrapper(string propertyName)
        {
            return this.CreateWrapper(WrappersInfo.Where(w => w.PropertyName == propertyName).First());
        }

        private object CreateWrapper(PropertyWrapperInfo<T> propertyWrapperInfo)
        {
            var sourceObject = propertyWrapperInfo.Getter(source);
            object wrapper;
            // A null source value yields a null wrapper unless the registration sets WrapNull.
            if (sourceObject == null && !propertyWrapperInfo.WrapNull)
                wrapper = null;
            else
                wrapper = propertyWrapperInfo.WrapperFactory(sourceObject);
            this.StartWatchingObject(propertyWrapperInfo.PropertyName, wrapper);
            return wrapper;
        }

        T source;
        public T Source
        {
            get
            {
                return source;
            }
        }

        #region IWrapper Members

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        /// <returns>The wrapped object casted to T</returns>
        public T GetWrappedObject()
        {
            return source;
        }

        /// <summary>
        /// Gets the wrapped object.
        /// </summary>
        /// <returns>The wrapped object</returns>
        public object GetWrappedObjectUntyped()
        {
            return source;
        }
        #endregion

        bool disposed;

        /// <summary>
        /// Release the object and wrappers.
        /// </summary>
        public void Release()
        {
            // Unsubscribe first so that no wrapper is rebuilt during teardown. Once disposed,
            // GetWrapper and SetWrapper throw.
            source.PropertyChanged -= this.sourceObject_PropertyChanged;
            StopWatchingObject(source);

            foreach (var item in wrappers)
            {
                ReleaseWrapper(item.Value);
            }

            wrappers.Clear();

            disposed = true;
        }

        protected override void ProcessPropertyChanged(string propertyName)
        {
            // While SetWrapper runs, base processing for that property is skipped; SetWrapper
            // raises the change itself.
            if (propertyUpdating == propertyName)
                return;
            base.ProcessPropertyChanged(propertyName);
        }
    }
}
