using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Calririx.Maps.Downloader
{
    /// <summary>
    /// Prioritní fronta, umožňuje přidávat a odebírat prvky na libovolných pozicích bez nutnosti složitého hledání.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class PriorityQueue<T>:IEnumerable<T>
    {
        /// <summary>
        /// Maps each priority to a FIFO list. The descending comparer puts the highest priority
        /// first. Example: enqueueing (1,a), (5,b), (5,c) gives the order b, c, a.
        /// </summary>
        SortedList<int, LinkedList<T>> queues = new SortedList<int, LinkedList<T>>(new DescendingComparer<int>());

        /// <summary>
        /// Přidá prvek s danou prioritou do fronty.
        /// </summary>
        /// <param name="priority">Priorita, prvky se vybírají od nejvyšší</param>
        /// <param name="item"></param>
        public void Enqueue(int priority,T item)
        {
            // Null items are rejected. For value types this check is always false.
            if (item == null)
                throw new ArgumentNullException();
            if (queues.ContainsKey(priority))
                queues[priority].AddLast(item);
            else
            {
                LinkedList<T> newQueue = new LinkedList<T>();
                newQueue.AddLast(item);
                queues.Add(priority, newQueue);
            }
            // Count is kept separately, because RemoveWhere can leave empty lists behind.
            count++;
        }

        /// <summary>
        /// Odebere a vrací prvek s nejvyšší prioritou. Pokud je více takových prvků, vrací ten nejstarší.
        /// </summary>
        public T Dequeue()
        {
            int priority;
            return Dequeue(out priority);
        }

        /// <summary>
        /// Odebere a vrací prvek s nejvyšší prioritou. Pokud je více takových prvků, vrací ten nejstarší. Vrací i prioritu prvku.
        /// </summary>
        public T Dequeue(out int priority)
        {
            return DequeueOrPeek(out priority, true);
        }

        /// <summary>
        /// Počet prvků ve frontě.
        /// </summary>
        public int Count { get { return count; } }
        int count = 0;

        /// <summary>
        /// Vrací prvek s nejvyšší prioritou. Pokud je více takových prvků, vrací ten nejstarší.
        /// </summary>
        /// <returns></returns>
        public T Peek()
        {
            int priority;
            return Peek(out priority);
        }

        /// <summary>
        /// Vrací prvek s nejvyšší prioritou. Pokud je více takových prvků, vrací ten nejstarší. Vrací i prioritu prvku.
        /// </summary>
        /// <returns></returns>
        public T Peek(out int priority)
        {
            return DequeueOrPeek(out priority, false);
        }

        /// <summary>
        /// odebere všechny položky, které vyhovují predikátu.
        /// </summary>
        /// <param name="predict"></param>
        /// <param name="onlyFirst"></param>
        public void RemoveWhere(Predicate<T> predict, bool onlyFirst = false)
        {
            // Emptied lists stay in place, and Peek and Dequeue skip them. With onlyFirst, only
            // the first match in priority order is removed.
            for (int i = 0; i < queues.Count; i++)
            {
                LinkedList<T> queue = queues.Values[i];
                var node = queue.First;
                while (node != null)
                {
                    // Next is read before Remove, because a removed node no longer links to the
                    // rest of the list.
                    var next = node.Next;
                    if (predict(node.Value))
                    {
                        queue.Remove(node);
                        count--;
                        if (onlyFirst)
                            return;
                    }
                    node = next;
                }
            }

        }

        /// <summary>
        /// Skips empty lists and throws InvalidOperationException when every list is empty.
        /// </summary>
        T DequeueOrPeek(out int priority, bool dequeue)
        {
            foreach (var pair in queues)
            {
                if (pair.Value.Count != 0)
                {
                    priority = pair.Key;
                    if (dequeue)
                    {
                        LinkedList<T> queue = pair.Value;
                        LinkedListNode<T> ret = queue.First;
                        queue.RemoveFirst();
                        // Removing from queues inside the foreach is allowed only because the
                        // method returns right after, so the enumerator never advances past the
                        // change.
                        if (queue.Count == 0)
                            queues.Remove(pair.Key);
                        count--;
                        return ret.Value;
                    }
                    else
                    {
                        return PeekPrivate(pair.Key);
                    } 
                }
            }
            throw new InvalidOperationException("Fronta je prázdná. PriorityQueue is empty.");
        }

        T PeekPrivate(int priority)
        {
            return queues[priority].First.Value;
        }

        IEnumerator<T> GetEnumerator()
        {
            // Yields highest priority first and FIFO within one priority. It is a live view, so
            // changing the queue while enumerating throws.
            return queues.SelectMany(pair => pair.Value).GetEnumerator();          
        }

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion


    }

    class DescendingComparer<T> : IComparer<T>
    {
        public int Compare(T x, T y)
        {
            return -Comparer<T>.Default.Compare(x, y);
        }

	
    }
}
