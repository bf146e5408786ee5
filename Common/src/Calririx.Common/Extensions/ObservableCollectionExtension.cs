/*
 * Extends observable collections with a bulk add and an in-place conditional removal, both working
 * through the collection's own Add, Move and RemoveAt so each change raises its usual
 * notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Calririx.Common.Extensions
{
    public static class ObservableCollectionExtension
    {
        public static void AddRange<T>(this ObservableCollection<T> collection, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                collection.Add(item);
            }
        }

        public static void RemoveWhere<T>(this ObservableCollection<T> collection, System.Predicate<T> condition)
        {
            // Prvky nesplňující podmínku jsou nejprve přesunuty na začátek kolekce, zbytek je pak odebrán
            int keptCount = 0;
            // Example: removing even numbers from 1,2,3,4 keeps 1, moves 3 to index 1 giving
            // 1,3,2,4, then deletes indexes 3 and 2 from the end, leaving 1,3 in their original
            // order.
            for (int i = 0; i < collection.Count; i++)
            {
                T item = collection[i];
                if (!condition(item))
                {
                    if (keptCount != i)
                    {
                        collection.Move(i, keptCount);
                    }

                    keptCount++;
                }
            }

            for (int i = collection.Count - 1; i >= keptCount; i--)
            {
                collection.RemoveAt(i);
            }
        }
    }
}
