using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Calririx.MVVM
{
    /// <summary>
    /// Base class for every "ViewModel" class that can notify the changes outside the object source. It also notifies about changes in the child objects inside.
    /// </summary>
    public class DataItem : INotifyPropertyChanged
    {
        /// <summary>
        /// BeginUpdate nesting depth; Changed is suppressed while this is above zero.
        /// </summary>
        int updatingCount;
        /// <summary>
        /// The property currently being set by SetWatchedProperty, so ProcessPropertyChanged does
        /// not raise a second Changed for it.
        /// </summary>
        string updatingProperty;

        #region Definice vlastností

        /// <summary>
        /// Static, so shared by every DataItem subclass. Defining a name again replaces the earlier
        /// definition.
        /// </summary>
        static List<PropertyInfo> properties = new List<PropertyInfo>();

        // key: práv sledovaná vlastnost, podrozdělená vlastnost
        // value: možné hodnoty podvlastnosti
        static Dictionary<Tuple<string, string>, string[]> subProperties = new Dictionary<Tuple<string, string>, string[]>();

        protected static void DefineProperty(string name, string[] classes)
        {
            properties.RemoveAll(p => p.Name == name);
            properties.Add(new PropertyInfo(name, classes));
        }

        protected static void DefineSubProperty(string[] classes, string name, string baseProperty)
        {
            // Dictionary.Add throws if the same base and sub property pair is defined twice.
            subProperties.Add(new Tuple<string, string>(baseProperty, name), classes);
        }

        #endregion

        public DataItem Parent { get; protected set; }

        #region Updating

        /// <summary>
        /// Indikuje, že se budou provádět nějaké změny v objektu (Mohou se udát příliš rychle po sobě) a nechceme dostávat zbytečné události. Objekt pak zavolá EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            updatingCount++;
            // Propagated to every watched DataItem so their Changed is suppressed too.
            this.BeginChildrenUpdate();
        }

        private void BeginChildrenUpdate()
        {
            foreach (var item in watchedObjects.Keys)
            {
                if (item is DataItem)
                    (item as DataItem).BeginUpdate();
            }
        }

        /// <summary>
        /// Indikuje, že je změna v objektu dokončena. Uvolní se UpdateLock na všech vnořených objektech a <see cref="Changed">Changed</see> se vyvolá na tomto objektu.
        /// </summary>
        public void EndUpdate()
        {
            // Children end first while this count is still positive. Their bubbled events are
            // therefore dropped, leaving one Reset from this object.
            this.EndChildrenUpdate();
            updatingCount--;
            // An EndUpdate without a matching BeginUpdate throws, after the count has already been
            // decremented.
            if (updatingCount < 0)
                throw new InvalidOperationException("UpdatingCount je záporný");
            if (updatingCount == 0)
                this.OnChanged(new ChangedEventArgs(this));
        }

        private void EndChildrenUpdate()
        {
            foreach (var item in watchedObjects.Keys)
            {
                if (item is DataItem)
                    (item as DataItem).EndUpdate();
            }
        }
        #endregion

        #region WatchedProperty

        Dictionary<string, object> watchedProperties = new Dictionary<string, object>();
        Dictionary<object, WatchedObjectInfo> watchedObjects = new Dictionary<object, WatchedObjectInfo>();

        /// <summary>
        /// Zaregistruje jakou vlastnost bude sledovat. Vlastnost je před vyvoláním <see cref="Changed">Changed</see> převedena na objekt <see cref="ChangedEventArgs"/>.
        /// Pozor nezapomeňte zavolat metody <see cref="StartWatchingObject(string, object)"/> a <see cref="StopWatchingObject(object)"/>
        /// </summary>
        /// <param name="name">Název sledované vlastnosti (získaný z nameof())</param>
        /// <param name="defaultValue">Default hodnota</param>
        protected void DefineWatchedProperty(string name, object defaultValue)
        {
            // Dictionary.Add throws if the name is defined twice. The default value is watched
            // immediately.
            watchedProperties.Add(name, defaultValue);
            this.StartWatchingObject(this.GetPropertyInfo(name), defaultValue);
        }

        /// <summary>
        /// Vrátí hodnotu sledované vlastnosti
        /// </summary>
        /// <param name="name">Název sledované vlastnosti</param>
        protected T GetWatchedProperty<T>(string name)
        {
            return (T)watchedProperties[name];
        }

        /// <summary>
        /// Nastaví hodnotu sledované vlastnosti.
        /// </summary>
        /// <param name="property">Name of the watched property</param>
        /// <param name="value">Property value</param>
        protected void SetWatchedProperty(string property, object value)
        {
            // Marks the property so ProcessPropertyChanged skips its plain Changed, because the
            // Changed with old and new values is raised below.
            updatingProperty = property;
            var oldValue = watchedProperties[property];
            var propertyInfo = GetPropertyInfo(property);
            watchedProperties[property] = value;
            this.OnChanged(new ChangedEventArgs(this, propertyInfo, oldValue, value));
            this.WatchedPropertyChanged(propertyInfo, oldValue, value);
            this.OnPropertyChanged(property);
            // The old value is unwatched only after all events are raised. Stop runs before Start,
            // so setting the same instance again keeps its watch count balanced.
            this.StopWatchingObject(oldValue);
            this.StartWatchingObject(propertyInfo, value);
            updatingProperty = null;
        }
        #endregion

        #region StartWatching/StopWatching

        /// <summary>
        /// Starts watching object. Event <see cref="Changed">Changed</see> is raised each time the object is changed.
        /// </summary>
        /// <param name="property">The name of the property in which the object is stored</param>
        /// <param name="watchedObject"></param>
        protected void StartWatchingObject(string property, object watchedObject)
        {
            this.StartWatchingObject(this.GetPropertyInfo(property), watchedObject);
        }

        private void StartWatchingObject(PropertyInfo property, object watchedObject)
        {
            if (watchedObject == null) return;
            // Only observable objects are checked. The same instance may be watched again under
            // the same property name, which only raises its count.
            if (watchedObject is DataItem || watchedObject is INotifyPropertyChanged || typeof(IAddRemoveEvents).IsAssignableFrom(watchedObject.GetType()))
            {
                //Když bychom sledovali jeden objekt v rámci více vlastností, nevěděli bychom, která již vlastnost je a která jen odkazuje na stejnou instanci
                if (watchedObjects.Any(o =>
                        object.ReferenceEquals(o.Key, watchedObject) &&
                        o.Value.Property.Name != property.Name))
                    throw new InvalidOperationException("Jeden objekt nemůže být sledován vícekrát v rámci různých názvů vlastnosti");
            }

            // Plain values are recorded too, so RemoveWatchedObject in StopWatchingObject finds
            // them.
            AddWatchedObject(watchedObject, property);

            if (watchedObject is DataItem)
            {
                var dataItem = watchedObject as DataItem;
                dataItem.Changed += this.WatchedObject_Changed;
                dataItem.Parent = this;
                // A new child gets the same update depth as this object, so later EndUpdate calls
                // stay balanced. StopWatchingObject undoes this.
                for (int i = 0; i < updatingCount; i++) dataItem.BeginUpdate();
            }
            else if (typeof(IAddRemoveEvents).IsAssignableFrom(watchedObject.GetType()))
            {
                IAddRemoveEvents list = watchedObject as IAddRemoveEvents;
                // List items are watched under the list's property, so their changes are reported
                // with that property's name.
                foreach (var item in list)
                    this.StartWatchingObject(property, item);

                list.ItemsAddedUntyped += DataItem_ItemsAddedUntyped;
                list.ItemsRemovedUntyped += DataItem_ItemsRemovedUntyped;
            }
            else if (watchedObject is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)watchedObject).PropertyChanged += WatchedObject_PropertyChanged;
            }
        }

        protected void StopWatchingObject(object watchedObject)
        {
            if (watchedObject == null) return;
            if (watchedObject is DataItem)
            {
                var dataItem = watchedObject as DataItem;
                dataItem.Changed -= this.WatchedObject_Changed;
                for (int i = 0; i < updatingCount; i++) dataItem.EndUpdate();
            }
            else if (typeof(IAddRemoveEvents).IsAssignableFrom(watchedObject.GetType()))
            {
                IAddRemoveEvents list = watchedObject as IAddRemoveEvents;
                foreach (var item in list)
                    this.StopWatchingObject(item);

                list.ItemsAddedUntyped -= DataItem_ItemsAddedUntyped;
                list.ItemsRemovedUntyped -= DataItem_ItemsRemovedUntyped;
            }
            else if (watchedObject is INotifyPropertyChanged)
            {
                ((INotifyPropertyChanged)watchedObject).PropertyChanged -= WatchedObject_PropertyChanged;
            }
            RemoveWatchedObject(watchedObject);
        }

        #endregion

        #region EventHandlers

        void WatchedObject_Changed(object sender, ChangedEventArgs e)
        {
            // Each level adds the property holding the sender and this object, then re-raises. The
            // path therefore grows by one node per parent.
            e.AddNodePropertyInfo(this.GetPropertyInfo(sender));
            e.AddNodeObject(this);
            this.OnChanged(e);
        }

        void DataItem_ItemsAddedUntyped(object sender, ItemsEventArgs e)
        {
            var property = this.GetPropertyInfo(sender);
            var items = e.Items.Cast<object>().ToList();
            foreach (var item in items)
            {
                this.StartWatchingObject(property, item);
                // The sender is the list, so WatchedObject_Changed adds the list's property and
                // this object as nodes.
                var eventArgs = new ChangedEventArgs(sender, ChangeType.ChildAdded, item);
                this.WatchedObject_Changed(sender, eventArgs);
            }
        }

        void DataItem_ItemsRemovedUntyped(object sender, ItemsEventArgs e)
        {
            var items = e.Items.Cast<object>().ToList();
            foreach (var item in items)
            {
                // Raised before the item is unwatched.
                var eventArgs = new ChangedEventArgs(sender, ChangeType.ChildRemoved, item);
                eventArgs.AddNodeObject(this);
                eventArgs.AddNodePropertyInfo(this.GetPropertyInfo(sender));
                this.OnChanged(eventArgs);
                this.StopWatchingObject(item);
            }
        }

        void WatchedObject_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var info = GetPropertyInfo(sender);
            // The inner property comes from ProvidePropertyInfo, then the property holding the
            // sender is added. This gives a path like "Outer/Inner".
            var changedEventArgs = new ChangedEventArgs(sender, this.ProvidePropertyInfo(e.PropertyName, info));
            changedEventArgs.AddNodeObject(this);
            changedEventArgs.AddNodePropertyInfo(info);
            this.OnChanged(changedEventArgs);
        }

        #endregion

        #region ProvidePropertyInfo/WatchedPropertyChanged

        /// <summary>
        /// Provides the property info for changes in the watched objects. This method is called in the <see cref="WatchedObject_PropertyChanged">WatchedObject_PropertyChanged</see> event handler.
        /// </summary>
        /// <param name="name">Name of the changed property of the watched object</param>
        /// <param name="baseProperty">In which property is the changed object stored in this instance</param>
        /// <returns>Property info of the object raising the event in this instance.</returns>
        protected virtual PropertyInfo ProvidePropertyInfo(string name, PropertyInfo baseProperty)
        {
            string[] value;
            //Pokud existuji pro danou podvlastnost nějaké třídy, použijí se
            subProperties.TryGetValue(new Tuple<string, string>(baseProperty.Name, name), out value);
            return new PropertyInfo(name, value);
        }
        /// <summary>
        /// Metoda je volaná před <see cref="PropertyChanged">PropertyChanged</see> a umožnuje jemnější práci s daty než ChangedEventArgs
        /// </summary>
        protected virtual void WatchedPropertyChanged(PropertyInfo property, object oldValue, object newValue) { }

        #endregion

        #region GetPropertyInfo

        protected PropertyInfo GetPropertyInfo(string name)
        {
            // An unknown name is created with null classes and added to the shared list, so later
            // lookups return the same instance.
            var result = properties.Where(p => p.Name == name).FirstOrDefault();
            if (result == null)
            {
                result = new PropertyInfo(name, null);
                properties.Add(result);
            }
            return result;
        }

        private PropertyInfo GetPropertyInfo(object sender)
        {
            // Throws KeyNotFoundException if the sender is not watched.
            return this.GetWatchedObjectInfo(sender).Property;
        }

        #endregion

        #region AddWatchedObject,GetWatchedObjectInfo,RemoveWatchedObject

        private void AddWatchedObject(object obj, PropertyInfo property)
        {
            WatchedObjectInfo value;
            if (watchedObjects.TryGetValue(obj, out value))
            {
                // A repeated watch only raises the count; the PropertyInfo from the first
                // registration is kept.
                value.Count++;
            }
            else
            {
                watchedObjects.Add(obj, new WatchedObjectInfo(property));
            }
        }

        private WatchedObjectInfo GetWatchedObjectInfo(object obj)
        {
            return watchedObjects[obj];
        }

        private void RemoveWatchedObject(object obj)
        {
            WatchedObjectInfo value;
            if (watchedObjects.TryGetValue(obj, out value))
            {
                // The entry is removed only when its last watch is released.
                if (value.Count <= 1)
                    watchedObjects.Remove(obj);
                else
                    value.Count--;
            }
            else
            {
                throw new InvalidOperationException("Klíč nebyl nalezen");
            }
        }

        #endregion
        #region Changed

        public event EventHandler<ChangedEventArgs> Changed;

        protected void OnChanged(ChangedEventArgs e)
        {
            // Suppressed events are dropped, not queued; EndUpdate raises a single Reset instead.
            if (updatingCount > 0) return;
            if (Changed != null)
                Changed(this, e);
        }

        #endregion

        #region PropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            // A property changed through OnPropertyChanged also raises Changed, except the one
            // being set by SetWatchedProperty.
            this.ProcessPropertyChanged(propertyName);
        }

        protected virtual void ProcessPropertyChanged(string propertyName)
        {
            if (updatingProperty == propertyName)
                return;
            this.OnChanged(new ChangedEventArgs(this, this.GetPropertyInfo(propertyName)));
        }

        #endregion
    }
}
