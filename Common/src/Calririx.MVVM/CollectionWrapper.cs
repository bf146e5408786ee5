/*
 * Presents an ObservableCollection of source objects as a list of wrappers kept in the same order,
 * one wrapper per source item. Add, the indexer setter, Remove, RemoveAt and Clear edit only the
 * source. The source's CollectionChanged, received through a weak event listener, drives Changed.
 * Changed applies the same edit to the private wrapped list, raises the per-item added and removed
 * events, then re-raises CollectionChanged in terms of wrappers. A wrapper passed to Add or the
 * indexer is parked in the adding field, so the change it triggers reuses it instead of building a
 * new one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using Calririx.Common;
using System.Linq;

namespace Calririx.MVVM
{
    public class CollectionWrapper<TSource, TWrapper> : IList<TWrapper>, INotifyCollectionChanged, IAddRemoveEvents where TWrapper : MVVM.IWrapper<TSource>
    {
        public CollectionWrapper(ObservableCollection<TSource> source)
        {
            this.source = source;
            // The listener is kept in a field because the weak event manager holds it only weakly;
            // the Refresh call builds the initial wrappers without raising CollectionChanged.
            listener = new WeakEventListener(new ReceiveWeakEventDelegate(Changed));
            CollectionChangedEventManager.AddListener(source, listener);
            Refresh();
        }


        bool Changed(Type managerType, object sender, EventArgs e)
        {
            NotifyCollectionChangedEventArgs args = e as NotifyCollectionChangedEventArgs;

            switch (args.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    args = AddItems(args.NewItems, args.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Move:
                    // Only single-item moves, as ObservableCollection.Move produces, are handled;
                    // anything larger throws NotSupportedException.
                    if (args.NewItems.Count != 1 || args.OldItems.Count != 1)
                        throw new NotSupportedException("Není podporováno Move více prvků.");
                    args = Move(args.OldStartingIndex, args.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    args = Remove(args.OldStartingIndex, args.OldItems.Count);
                    break;

                case NotifyCollectionChangedAction.Replace:
                    args = Replace(args.NewItems, args.NewStartingIndex);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    args = Refresh();
                    break;

                default:
                    throw new Exception("Neplatný NotifyCollectionChangedAction");
            }


            OnCollectionChanged(args);

            return true;
        }

        private NotifyCollectionChangedEventArgs Refresh()
        {
            // Raises ItemRemoved for every old wrapper, empties the list from the end, then wraps
            // every source item afresh and raises ItemAdded for each. It serves both the
            // constructor and Reset events, such as the one Clear causes.
            foreach (TWrapper s in wrapped)
                OnItemRemoved(s);

            for (int i = wrapped.Count - 1; i >= 0; i--)
            {
                wrapped.RemoveAt(i);
            }

            for (int i = 0; i < source.Count; i++)
            {
                TWrapper wrap = Wrap(source[i]);
                wrapped.Add(wrap);
                OnItemAdded(wrap);
            }

            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
        }

        private NotifyCollectionChangedEventArgs Remove(int index, int count)
        {
            // The removed wrappers are copied out before RemoveRange so they can be reported:
            // index 1, count 2 on [A,B,C,D] leaves [A,D] and reports B and C at index 1.
            IList removed = new List<TWrapper>();
            for (int i = index; i < index + count; i++)
                removed.Add(wrapped[i]);
            wrapped.RemoveRange(index, count);

            foreach (TWrapper obj in removed)
                OnItemRemoved(obj);

            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, removed, index);
        }

        private NotifyCollectionChangedEventArgs Move(int oldIndex, int newIndex)
        {
            // Mirrors ObservableCollection.Move: removing then inserting turns [A,B,C] with old 0
            // and new 2 into [B,C,A].
            TWrapper wr = wrapped[oldIndex];
            wrapped.RemoveAt(oldIndex);
            wrapped.Insert(newIndex, wr);

            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, wr, newIndex, oldIndex);
        }

        private NotifyCollectionChangedEventArgs AddItems(IList newItems, int startingIndex)
        {
            // A single added item that is the very object behind the parked wrapper reuses that
            // wrapper, so the caller's instance is the one stored, and adding is then cleared.
            if (newItems.Count == 1 && adding != null && ReferenceEquals(adding.GetWrappedObject(), newItems[0]))
            {
                TWrapper added = adding;
                wrapped.Insert(startingIndex, added);
                OnItemAdded(added);
                adding = default(TWrapper);
                return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, added, startingIndex);
            }

            int i;
            // Otherwise the list grows by newItems.Count placeholders and the tail shifts right
            // from the end. Inserting two items at 1 into [A,B,C] grows the list to five, copies C
            // to 4 and B to 3, then fills 1 and 2, giving [A,n1,n2,B,C].
            for (i = 0; i < newItems.Count; i++)
                wrapped.Add(default(TWrapper));
            for (i = wrapped.Count - newItems.Count - 1; i >= startingIndex; i--)
                wrapped[i + newItems.Count] = wrapped[i];

            List<TWrapper> wraps = new List<TWrapper>();
            for (i = 0; i < newItems.Count; i++)
            {
                TWrapper wr = Wrap((TSource)newItems[i]);
                wrapped[i + startingIndex] = wr;
                wraps.Add(wr);
                OnItemAdded(wr);
            }

            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, wraps, startingIndex);
        }

        private NotifyCollectionChangedEventArgs Replace(IList newItems, int startingIndex)
        {
            // Same reuse of the parked wrapper as in AddItems, raising ItemRemoved for the old
            // wrapper before ItemAdded for the new one.
            if (newItems.Count == 1 && adding != null && ReferenceEquals(adding.GetWrappedObject(), newItems[0]))
            {
                var old = wrapped[startingIndex];
                wrapped[startingIndex] = adding;
                OnItemRemoved(old);
                OnItemAdded(adding);
                var replaced = new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, adding, old, startingIndex);
                adding = default(TWrapper);
                return replaced;
            }

            List<TWrapper> added = new List<TWrapper>();
            List<TWrapper> removed = new List<TWrapper>();
            for (int i = 0; i < newItems.Count; i++)
            {
                // New wrappers come from the source at the replaced positions, which already hold
                // the new items when the event arrives; in this loop ItemAdded fires before
                // ItemRemoved.
                TWrapper wr = Wrap(source[i + startingIndex]);
                TWrapper old = wrapped[i + startingIndex];

                wrapped[i + startingIndex] = wr;
                OnItemAdded(wr);
                OnItemRemoved(old);

                removed.Add(old);
                added.Add(wr);
            }
            return new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, added, removed, startingIndex);
        }

        TWrapper Wrap(TSource item)
        {
            // TWrapper needs a public constructor taking a TSource; without one, CreateInstance
            // throws at run time.
            return (TWrapper)(Activator.CreateInstance(typeof(TWrapper), item));
        }

        void OnItemAdded(TWrapper newObject)
        {
            // Each wrapper is reported twice: once through the typed Action event and once through
            // the untyped event with a one-item sequence.
            if (ItemAdded != null)
                ItemAdded(newObject);
            if (ItemsAddedUntyped != null)
                ItemsAddedUntyped(this, new ItemsEventArgs(Enumerable.Repeat(newObject, 1)));
        }

        void OnItemRemoved(TWrapper obj)
        {
            if (ItemRemoved != null)
                ItemRemoved(obj);
            if (ItemsRemovedUntyped != null)
                ItemsRemovedUntyped(this, new ItemsEventArgs(Enumerable.Repeat(obj, 1)));
        }

        protected void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
                CollectionChanged(this, e);
        }


        ObservableCollection<TSource> source;
        WeakEventListener listener;
        List<TWrapper> wrapped = new List<TWrapper>();

        #region INotifyCollectionChanged Members

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        #endregion

        public event Action<TWrapper> ItemAdded;
        public event Action<TWrapper> ItemRemoved;

        /// <summary>
        /// Holds the wrapper from the last Add or indexer set until the source event consumes it;
        /// default when nothing is pending.
        /// </summary>
        TWrapper adding ;

        #region ICollection<TWrapper> Members

        public void Add(TWrapper item)
        {
            // Set before touching the source, because ObservableCollection raises its event inside
            // Add, and AddItems reads the field then.
            adding = item;
            source.Add(item.GetWrappedObject());
        }

        public void Clear()
        {
            source.Clear();
        }

        public bool Contains(TWrapper item)
        {
            // Contains and Remove use the list's default equality, whereas IndexOf and FindWrapper
            // compare references.
            return wrapped.Contains(item);
        }

        public void CopyTo(TWrapper[] array, int arrayIndex)
        {
            wrapped.CopyTo(array, arrayIndex);
        }

        public int Count
        {
            get { return wrapped.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(TWrapper item)
        {
            int index = wrapped.IndexOf(item);
            if (index < 0)
                return false;
            // Removes by position in the source, relying on wrapped matching its order; the
            // wrapper leaves wrapped only when the resulting event is handled.
            source.RemoveAt(index);
            return true;
        }

        #endregion

        #region IEnumerable<TWrapper> Members

        public IEnumerator<TWrapper> GetEnumerator()
        {
            return wrapped.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return wrapped.GetEnumerator();
        }

        #endregion


        public TWrapper this[int index]
        {
            get
            {
                return wrapped[index];
            }
            set
            {
                // Parks the new wrapper so Replace stores it instead of wrapping the source object
                // again.
                adding = value;                
                source[index] = value.GetWrappedObject();
            }
        }

        public TWrapper FindWrapper(TSource obj)
        {
            // Returns the first wrapper around exactly this object, or default when none matches.
            return (from s in this where (ReferenceEquals(s.GetWrappedObject(), obj)) select s).FirstOrDefault();
        }


        public event EventHandler<ItemsEventArgs> ItemsAddedUntyped;

        public event EventHandler<ItemsEventArgs> ItemsRemovedUntyped;


        public int IndexOf(TWrapper item)
        {
            for (int i = 0; i < Count; i++)
                if (ReferenceEquals(this[i], item))
                    return i;
            return -1;
        }
        
        public void Insert(int index, TWrapper item)
        {
            throw new NotImplementedException("Metoda není používaná, zatím nebyla implementována");
        }

        public void RemoveAt(int index)
        {
            // Goes through Remove, which looks the index up again by equality, so the item removed
            // is the first one whose wrapper equals this[index].
            Remove(this[index]);
        }
    }
}
