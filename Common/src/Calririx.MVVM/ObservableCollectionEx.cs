/*
 * Observable collection that, besides the standard change notification, raises added and removed
 * events in typed and untyped forms carrying the affected items. Each event fires after the base
 * change, so handlers see the collection already updated. Add or Insert reports an add, RemoveAt a
 * removal, replacing an item a removal of the old one followed by an add of the new one, Clear a
 * single removal of all former items, and Move neither.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Calririx.MVVM
{
    public class ObservableCollectionEx<T> : ObservableCollection<T>, IAddRemoveEvents
    {
        /// <summary>
        /// Backing delegates are kept in fields, with explicit add and remove accessors, so the
        /// helper methods below can check and invoke them directly.
        /// </summary>
        private EventHandler<ItemsEventArgs<T>> itemsAdded;
        private EventHandler<ItemsEventArgs<T>> itemsRemoved;
        private EventHandler<ItemsEventArgs> itemsAddedUntyped;
        private EventHandler<ItemsEventArgs> itemsRemovedUntyped;

        public ObservableCollectionEx()
            : base()
        {
        }

        public event EventHandler<ItemsEventArgs<T>> ItemsAdded
        {
            add { itemsAdded += value; }
            remove { itemsAdded -= value; }
        }

        public event EventHandler<ItemsEventArgs<T>> ItemsRemoved
        {
            add { itemsRemoved += value; }
            remove { itemsRemoved -= value; }
        }

        protected override void ClearItems()
        {
            T[] removedItems = null;
            // The snapshot must be taken before the base call empties the collection, and only
            // when someone listens; with no handlers the null array is never used.
            if (itemsRemoved != null || itemsRemovedUntyped != null)
            {
                removedItems = this.ToArray();
            }

            base.ClearItems();

            OnItemsRemoved(removedItems);
        }

        private void OnItemsRemoved(T[] items)
        {
            if (itemsRemoved != null)
            {
                itemsRemoved(this, new ItemsEventArgs<T>(items));
            }

            if (itemsRemovedUntyped != null)
            {
                // The untyped event gets the same array as an untyped sequence, so both kinds of
                // handler see identical items; typed handlers run first.
                itemsRemovedUntyped(this, new ItemsEventArgs(items));
            }
        }

        private void OnItemRemoved(T item)
        {
            if (itemsRemoved != null)
            {
                itemsRemoved(this, new ItemsEventArgs<T>(new T[] { item }));
            }

            if (itemsRemovedUntyped != null)
            {
                itemsRemovedUntyped(this, new ItemsEventArgs(new object[] { item }));
            }
        }

        private void OnItemAdded(T item)
        {
            if (itemsAdded != null)
            {
                itemsAdded(this, new ItemsEventArgs<T>(new T[] { item }));
            }

            if (itemsAddedUntyped != null)
            {
                itemsAddedUntyped(this, new ItemsEventArgs(new object[] { item }));
            }
        }

        protected override void RemoveItem(int index)
        {
            var removedItem = this[index];
            base.RemoveItem(index);

            OnItemRemoved(removedItem);
        }

        protected override void SetItem(int index, T item)
        {
            var removedItem = this[index];
            base.SetItem(index, item);

            // Order matters for listeners tracking membership: the old item is reported gone
            // before the new one is reported present.
            OnItemRemoved(removedItem);
            OnItemAdded(item);
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            base.MoveItem(oldIndex, newIndex);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);

            OnItemAdded(item);
        }

        public event EventHandler<ItemsEventArgs> ItemsAddedUntyped
        {
            add { itemsAddedUntyped += value; }
            remove { itemsAddedUntyped -= value; }
        }

        public event EventHandler<ItemsEventArgs> ItemsRemovedUntyped
        {
            add { itemsRemovedUntyped += value; }
            remove { itemsRemovedUntyped -= value; }
        }
    }

    public class ItemsEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Holds the sequence passed in, not a copy, so handlers share the array built by the
        /// raising method.
        /// </summary>
        private IEnumerable<T> items;

        public ItemsEventArgs(IEnumerable<T> items)
        {
            this.items = items;
        }

        public IEnumerable<T> Items
        {
            get
            {
                return items;
            }
        }
    }

    public class ItemsEventArgs : EventArgs
    {
        private System.Collections.IEnumerable items;

        public ItemsEventArgs(System.Collections.IEnumerable items)
        {
            this.items = items;
        }

        public System.Collections.IEnumerable Items
        {
            get
            {
                return items;
            }
        }
    }
}
