/*
 * Runs an action on every item of a sequence, immediately and in enumeration order, returning
 * nothing.
 */
using System.Collections.Generic;
namespace Calririx.Common.Extensions
{
    
    public static class IEnumerableExtension
    {
        public static void ForEach<T>(this IEnumerable<T> enumerable, System.Action<T> action)
        {
            foreach (T item in enumerable)
            {
                action(item);
            }
        }
    }
}
