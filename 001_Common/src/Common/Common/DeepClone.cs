using System;
using System.Collections.Generic;
using System.Reflection;

namespace Calririx.Common
{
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
            if (objT.IsValueType || objT == typeof(string))
                return obj;

            if (objT.IsArray)
                return cloneArray(obj, circular);

            if (objT.IsClass)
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
            object eq = GetCloned(circular, obj);
            if (eq != null) return eq;

            Type objT = obj.GetType();
            object tempObj = Activator.CreateInstance(obj.GetType());
            AddCloned(circular, obj, tempObj);

            FieldInfo[] fields = objT.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            foreach (FieldInfo f in fields)
            {
                object original = f.GetValue(obj);

                if (original != null)
                {
                    object cloneField = GetCloned(circular, original);
                    if (cloneField == null) cloneField = Clone(original, circular);
                    f.SetValue(tempObj, cloneField);
                }
            }
            return tempObj;
        }

        /// <summary>
        /// Hluboká kopie pole
        /// </summary>
        /// <param name="obj">Kopírovaný objekt</param>
        /// <returns>Objekt stejného typu jako objekt předávaný v parametru</returns>
        private static object cloneArray(object obj, List<Tuple<object, object>> circular)
        {
            object eq = GetCloned(circular, obj);
            if (eq != null) return eq;

            Type objT = obj.GetType();
            string elemTypeString = objT.FullName.Replace("[]", string.Empty);
            Type elementType = Type.GetType(elemTypeString + ", " + objT.Assembly.FullName);
            Array arrayObj = obj as Array;
            Array cloned = Array.CreateInstance(elementType, arrayObj.Length);

            AddCloned(circular, obj, cloned);
            for (int i = 0; i < arrayObj.Length; ++i)
            {
                object arrayObject = arrayObj.GetValue(i);
                if (arrayObject != null)
                {
                    object cl = Clone(arrayObject, circular);
                    cloned.SetValue(cl, i);
                }
            }
            return Convert.ChangeType(cloned, obj.GetType());
        }

        private static void AddCloned(List<Tuple<object, object>> circular, object obj, object clone)
        {
            circular.Add(new Tuple<object, object>(obj, clone));
        }

        private static object GetCloned(List<Tuple<object, object>> circular, object obj)
        {
            foreach (Tuple<object, object> t in circular)
                if (object.ReferenceEquals(t.Item1, obj))
                    return t.Item2;
            return null;
        }
    }
}
