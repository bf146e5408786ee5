using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

namespace Calririx.MVVM
{
    /// <summary>
    /// Atributy zachycující změnu propertyvého objektu
    /// </summary>
    public class ChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Událost způsobící změnu
        /// </summary>
        public ChangeType Type { get; private set; }

        /// <summary>
        /// Potomek
        /// </summary>
        public object Child { get; private set; }

        /// <summary>
        /// ReadOnly objektová cesta
        /// </summary>
        private ReadOnlyCollection<object> objectNodesRO;

        /// <summary>
        /// ReadOnly propertyinfo cesta
        /// </summary>
        private ReadOnlyCollection<PropertyInfo> propertyNodesRO;

        /// <summary>
        /// Objektová cesta
        /// </summary>
        private List<object> objectNodes = new List<object>();

        /// <summary>
        /// Propertyinfo cesta
        /// </summary>
        private List<PropertyInfo> propertyNodes = new List<PropertyInfo>();

        /// <summary>
        /// Vlastní konstruktor
        /// </summary>
        /// <param name="sender">Původce události</param>
        /// <param name="type">Typ změny</param>
        private ChangedEventArgs(object sender, ChangeType type)
        {
            // The read-only views wrap the same lists, so nodes added later through AddNode* show
            // through them.
            this.Type = type;

            this.objectNodesRO = new ReadOnlyCollection<object>(this.objectNodes);
            this.propertyNodesRO = new ReadOnlyCollection<PropertyInfo>(this.propertyNodes);

            // The sender is always the first object node; Sender depends on this.
            this.AddNodeObject(sender);
        }

        /// <summary>
        /// ZMěna propertyvé vlastnosti
        /// </summary>
        /// <param name="sender">Původce události</param>
        /// <param name="property">Plná propertyinfo cesta</param>
        public ChangedEventArgs(object sender, PropertyInfo property)
            : this(sender, ChangeType.PropertyChanged)
        {
            // Nodes are appended as the event bubbles up from the sender to its parents, so index
            // 0 is the innermost property.
            this.AddNodePropertyInfo(property);
        }

        /// <summary>
        /// Změna propertyvé vlastnosti
        /// </summary>
        /// <param name="sender">Původce události</param>
        /// <param name="property">Plná propertyinfo cesta</param>
        /// <param name="oldValue">Staré propertyvé vlastnosti</param>
        /// <param name="newValue">Nové propertyvé vlastnosti</param>
        public ChangedEventArgs(object sender, PropertyInfo property, object oldValue, object newValue)
            : this(sender, ChangeType.PropertyChanged)
        {
            this.AddNodePropertyInfo(property);
            this.OldValue = oldValue;
            this.NewValue = newValue;
            // This is the only place the flag is set, so a null old or new value can be told apart
            // from values that were never supplied.
            this.IsOldNewValueSpecified = true;
        }

        /// <summary>
        /// Změna potomků
        /// </summary>
        /// <param name="sender">Původce události</param>
        /// <param name="type">Typ události</param>
        /// <param name="child">Potomek</param>
        public ChangedEventArgs(object sender, ChangeType type, object child)
            : this(sender, type)
        {
            // Child is stored only for ChildAdded and ChildRemoved; for other types the child
            // argument is ignored and Child stays null.
            if (type != ChangeType.ChildAdded &&
                type != ChangeType.ChildRemoved)
                return;

            this.Child = child;
        }

        /// <summary>
        /// Inicializace
        /// </summary>
        public ChangedEventArgs(object sender)
            : this(sender, ChangeType.Reset)
        { }

        /// <summary>
        /// Test, zda je událost určena propertyvou cestou začínající něčím zadaným
        /// </summary>
        public bool BeginsPathWith(params string[] path)
        {
            // path[0] is compared with the last node added, which is the outermost property.
            // Example: nodes [Speed, Route] match ("Route"). An empty path matches every event.
            if (this.propertyNodes.Count < path.Length) return false;

            for (int i = 0; i < path.Length; i++)
            {
                if (path[i] != this.propertyNodes[this.propertyNodes.Count - 1 - i].Name)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Test, zda je událost určena propertyvou cestou přesně odpovídající něčemu zadanému
        /// </summary>
        public bool PathEquals(params string[] path)
        {
            // Same order as BeginsPathWith, but the length must match. Example: nodes [Speed,
            // Route] match only ("Route", "Speed").
            if (this.propertyNodes.Count != path.Length)
                return false;

            for (int i = 0; i < path.Length; i++)
                if (path[i] != this.propertyNodes[this.propertyNodes.Count - 1 - i].Name)
                    return false;

            return true;
        }

        /// <summary>
        /// Přidá objekt do changed cesty
        /// </summary>
        public void AddNodeObject(object instance)
        {
            this.objectNodes.Add(instance);
        }

        /// <summary>
        /// Přidá propertyinfo do cesty
        /// </summary>
        public void AddNodePropertyInfo(PropertyInfo property)
        {
            this.propertyNodes.Add(property);
        }

        /// <summary>
        /// Původcey změny
        /// </summary>
        public object Sender
        {
            get
            {
                // This cannot fail on an empty list, because every constructor adds the sender
                // first.
                return this.objectNodes.First();
            }
        }

        /// <summary>
        /// Původce je datová položka
        /// </summary>
        public bool IsSenderDataItem
        {
            get
            {
                return this.Sender is DataItem;
            }
        }

        /// <summary>
        /// Objektová cesta
        /// </summary>
        public IEnumerable<object> Nodes
        {
            get
            {
                // Reversed so Nodes and PropertyNodes read from the outermost object down to the
                // sender.
                return this.objectNodes.Reverse<object>();
            }
        }

        /// <summary>
        /// Propertyinfo cesta
        /// </summary>
        public IEnumerable<PropertyInfo> PropertyNodes
        {
            get
            {
                return this.propertyNodes.Reverse<PropertyInfo>();
            }
        }

        /// <summary>
        /// Dosazená propertyinfo cesta
        /// </summary>
        public string PropertyPath
        {
            get
            {
                // Example: nodes added as Speed, then Route, give "Route/Speed".
                return string.Join("/", this.PropertyNodes.Select<PropertyInfo, string>(p => { return p.Name; }));
            }
        }

        /// <summary>
        /// Dosazená objektová cesta
        /// </summary>
        public string NodesPath
        {
            get
            {
                // Each node is rendered with its own ToString.
                return string.Join("/", this.Nodes);
            }
        }

        /// <summary>
        /// Stará propertyvá vlastnost
        /// </summary>
        public object OldValue { get; private set; }

        /// <summary>
        /// Je stará i nová vlastnost specifikována
        /// </summary>
        public bool IsOldNewValueSpecified { get; private set; }

        /// <summary>
        /// Nová propertyvá vlastnost
        /// </summary>
        public object NewValue { get; private set; }
    }
}
