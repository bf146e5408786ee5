/*
 * Base for dependency objects whose read-only dependency properties are set from outside through a
 * delegate handed out by the constructor. Update finds the DependencyPropertyKey matching a given
 * DependencyProperty among the class's non-public static readonly key fields, lets the subclass
 * cancel via PropertyChanging, then sets the value through the key.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Calririx.Common
{
    public abstract class UpdateableObject : DependencyObject
    {
        private bool allProperties;

        /// <summary>
        /// The out parameter receives this instance's Update method, so the caller of the
        /// constructor holds the means to write its keyed properties; passing false for
        /// allProperties limits this to keys marked OutsideUpdateable.
        /// </summary>
        public UpdateableObject(out SetPropertyHandler updater, bool allProperties)
        {
            updater = Update;

            this.allProperties = allProperties;
        }

        [ThreadStatic]
        private DependencyPropertyKey[] properties;

        public void Update(DependencyProperty dependencyProperty, object newValue)
        {
            ReadAllProperties();

            // Keys are matched by the reference identity of their DependencyProperty; an unknown
            // property throws instead of being ignored.
            var prop = properties.Where(p => ReferenceEquals(p.DependencyProperty, dependencyProperty)).FirstOrDefault();
            if (prop == null)
            {
                throw new Exception("K předané DependencyProperty nebyl nalezen DependencyPropertyKey. Ověřte zda je příslušný DependencyPropertyKey členem této třídy jako static, readonly field. Ověřte zda je příslušný DependencyPropertyKey označen atributem OutsideUpdateable.");
            }

            bool cancel = false;
            PropertyChanging(prop, newValue, ref cancel);
            if (cancel) return;
            SetValue(prop, newValue);
        }

        private bool IsEqualOrSubclass(Type type, Type type2)
        {
            return type == type2 || type.IsSubclassOf(type2);
        }

        private void ReadAllProperties()
        {
            if (properties != null) return;

            var propertyDefinitions = GetType().GetFields(BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.FlattenHierarchy)
                                      .Where(t => t.FieldType == typeof(DependencyPropertyKey) && t.IsInitOnly);
            if (!allProperties)
            {
                propertyDefinitions = propertyDefinitions.Where(t => t.GetCustomAttributes(typeof(OutsideUpdateableAttribute), true).Count() > 0);
            }

            properties = propertyDefinitions.Select(f => (DependencyPropertyKey)f.GetValue(null)).ToArray();
        }

        protected virtual void PropertyChanging(DependencyPropertyKey dependencyPropertyKey, object newValue, ref bool cancel)
        {

        }
    }
}
