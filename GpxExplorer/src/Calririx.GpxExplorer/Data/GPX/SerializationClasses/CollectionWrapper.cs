/*
 * Presents a List<Wrapped> as an IList<Cover>, where each Cover object wraps one Wrapped item
 * exposed through WrappedData. Writes unwrap the item and store it in the underlying list, so
 * changes go straight into the list passed in. Reads build a new Cover around the stored item.
 * Lookups such as IndexOf, Contains and Remove compare the wrapped items, not the Cover objects.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
    public class CollectionWrapper<Cover, Wrapped>:IList<Cover>
        where Cover : XmlClassWrapper<Wrapped>
    {
        private List<Wrapped> data;

        public CollectionWrapper(List<Wrapped> data)
        {
            if (data == null)
            {
                // A null list is rejected here.
                throw new System.ArgumentNullException();
            }

            this.data = data;
        }

        public List<Wrapped> Data
        {
            get { return data; }
            set { data = value; }
        }

        public int IndexOf(Cover item)
        {
            return data.IndexOf(item.WrappedData);
        }

        public void Insert(int index, Cover item)
        {
            data.Insert(index, item.WrappedData);
        }

        public void RemoveAt(int index)
        {
            data.RemoveAt(index);
        }

        public Cover this[int index]
        {
            // Requires Cover to have a public constructor taking one argument that accepts the
            // stored item; each read returns a new wrapper, so two reads of one index are
            // different objects over the same data.
            get { return Activator.CreateInstance(typeof(Cover), data[index]) as Cover; }
            set { data[index] = value.WrappedData; }
        }

        public void Add(Cover item)
        {
            data.Add(item.WrappedData);
        }

        public void Clear()
        {
            data.Clear();
        }

        public bool Contains(Cover item)
        {
            return data.Contains(item.WrappedData);
        }

        public void CopyTo(Cover[] array, int arrayIndex)
        {
            // Copies Count wrapped items starting at arrayIndex; an array without enough room
            // throws when written past its end.
            for (int i = 0; i < data.Count; i++)
            {
                array[arrayIndex + i] = this[i];
            }
        }

        public int Count
        {
            get { return data.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Cover item)
        {
            return data.Remove(item.WrappedData);
        }

        public IEnumerator<Cover> GetEnumerator()
        {
            return new CollectionWrapperEnumerator<Cover>(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Walks by index through the indexer, so each Current builds a fresh wrapper. It has no
        /// modification check: changing the list mid-walk shifts or skips items instead of
        /// throwing.
        /// </summary>
        protected class CollectionWrapperEnumerator<T> : IEnumerator<T>
        {
            private IList<T> collection;
            private int index = -1;

            public CollectionWrapperEnumerator(IList<T> collection)
            {
                this.collection = collection;
            }

            public T Current
            {
                // Reading Current before the first MoveNext uses index -1 and throws.
                get { return collection[index]; }
            }

            public void Dispose()
            {
                
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                index++;
                return index < collection.Count;
            }

            public void Reset()
            {
                index = -1;
            }
        }
    }
}
