using System;
using System.Collections.Generic;
using System.Reflection;

namespace Calririx.Common
{
    /// <summary>
    /// Copies an object graph field by field through reflection. An object met twice, including
    /// through a cycle, maps to a single clone.
    /// </summary>
    public class DeepClone
    {
        /// <summary>
        /// Vytvoří hlubokou kopii objektu o obecném typu
        /// </summary>
        /// <typeparam name="T">Obecný typ</typeparam>
        /// <param name="obj">Objekt kopírování</param>
        /// <returns>Vrací objekt stejného typu jako předaný parametr</returns>
        public static T Clone<T>(T obj)
        {
            return (T)Clone(obj, new List<Tuple<object, object>>());
        }

        /// <summary>
        /// Spuštěn rekurzivní clone, který se zeptá co má dělat podle druhu předaného objektu
        /// </summary>
        /// <param name="obj">Objekt kopírování</param>
        /// <returns>Vrací kopii objektu</returns>
        private static object Clone(object obj, List<Tuple<object, object>> circular)
        {
            if (obj == null) return null;

            Type objT = obj.GetType();
            // Primitives, enums and strings are returned as the same instance.
            if (objT.IsPrimitive || objT.IsEnum || objT == typeof(string))
                return obj;

            if (objT.IsArray)
                return cloneArray(obj, circular);

            if (objT.IsClass || objT.IsValueType)
                return cloneObject(obj, circular);

            throw new ArgumentException("Unknown type");
        }

        /// <summary>
        /// Hluboká kopie objektu
        /// </summary>
        /// <param name="obj">Objekt k naklonování.</param>
        /// <returns>Objekt stejného typu jako objekt předávaný v parametru.</returns>
        private static object cloneObject(object obj, List<Tuple<object, object>> circular)
        {
            object existing = GetCloned(circular, obj);
            if (existing != null) return existing;

            Type objT = obj.GetType();
            // Classes need a public parameterless constructor, and that constructor runs. A field
            // that is null in the source keeps whatever the constructor set.
            object clone = Activator.CreateInstance(obj.GetType());
            // The clone is registered before its fields are copied, so a field pointing back to
            // obj resolves to this clone instead of recursing forever.
            AddCloned(circular, obj, clone);

            // each class in the hierarchy gives its own fields, as the private ones of a base class are not returned by the derived type
            List<FieldInfo> fields = new List<FieldInfo>();
            for (Type t = objT; t != null; t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly));
            foreach (FieldInfo f in fields)
            {
                object original = f.GetValue(obj);

                if (original != null)
                {
                    object cloneField = GetCloned(circular, original);
                    if (cloneField == null) cloneField = Clone(original, circular);
                    f.SetValue(clone, cloneField);
                }
            }
            return clone;
        }

        /// <summary>
        /// Hluboká kopie pole
        /// </summary>
        /// <param name="obj">Kopírovaný objekt</param>
        /// <returns>Objekt stejného typu jako objekt předávaný v parametru</returns>
        private static object cloneArray(object obj, List<Tuple<object, object>> circular)
        {
            object existing = GetCloned(circular, obj);
            if (existing != null) return existing;

            Array arrayObj = obj as Array;
            Array cloned = (Array)arrayObj.Clone();   // same element type, dimensions and bounds

            AddCloned(circular, obj, cloned);
            int[] index = new int[arrayObj.Rank];
            // i walks the elements in row-major order, last dimension fastest. For a 2×3 array
            // with zero lower bounds, i = 4 gives index [1, 1].
            for (int i = 0; i < arrayObj.Length; ++i)
            {
                int rest = i;
                for (int d = index.Length - 1; d >= 0; --d)
                {
                    index[d] = arrayObj.GetLowerBound(d) + rest % arrayObj.GetLength(d);
                    rest /= arrayObj.GetLength(d);
                }
                object arrayObject = arrayObj.GetValue(index);
                // Null elements are already null in the shallow copy.
                if (arrayObject != null)
                {
                    object itemClone = Clone(arrayObject, circular);
                    cloned.SetValue(itemClone, index);
                }
            }
            return Convert.ChangeType(cloned, obj.GetType());
        }

        // a boxed value (struct) is never met again by reference, so it is neither kept nor looked for
        private static void AddCloned(List<Tuple<object, object>> circular, object obj, object clone)
        {
            if (!obj.GetType().IsValueType)
                circular.Add(new Tuple<object, object>(obj, clone));
        }

        /// <summary>
        /// A linear search by reference, so its cost grows with the number of objects already
        /// cloned.
        /// </summary>
        private static object GetCloned(List<Tuple<object, object>> circular, object obj)
        {
            if (obj.GetType().IsValueType) return null;
            foreach (Tuple<object, object> t in circular)
                if (object.ReferenceEquals(t.Item1, obj))
                    return t.Item2;
            return null;
        }
    }
}
