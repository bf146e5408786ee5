using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Calririx.MVVM
{
    /// <summary>
    /// Property třída reprezentující propertyvou vlastnost
    /// </summary>
    public class PropertyInfo
    {
        /// <summary>
        /// Readonly classy
        /// </summary>
        private ReadOnlyCollection<string> classes;

        /// <summary>
        /// Vlastní konstruktor
        /// </summary>
        /// <param name="name">Jméno vlastnosti</param>
        /// <param name="classes">Nepovinný argument, udávající classy na dané vlastnosti</param>
        public PropertyInfo(string name, string[] classes)
        {
            this.Name = name;

            // Without classes the field stays null, so Classes returns null rather than an empty
            // sequence.
            if (classes != null)
                this.classes = new ReadOnlyCollection<string>(classes);
        }

        /// <summary>
        /// Jméno vlastnosti
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Naše classy
        /// </summary>
        public IEnumerable<string> Classes
        {
            get
            {
                return this.classes;
            }
        }
    }
}
