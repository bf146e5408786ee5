namespace Calririx.CoordinateSystem2D
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;
    using System.Windows;

    /// <summary>
    /// Cache pro <see cref="T:System.Windows.DataTemplate"/>.
    /// </summary>
    public class TemplateCache
    {
        /// <summary>
        /// Keyed by template reference. It holds the first loaded content of at most five
        /// templates, and the oldest entry is dropped first.
        /// </summary>
        private static List<System.Tuple<System.Windows.DataTemplate, Freezable>> loadedTemplates = new List<System.Tuple<System.Windows.DataTemplate, Freezable>>();

        /// <summary>
        /// Vrací zadanou šablonu. (Uloží ji do cache, pokud v ní není).
        /// </summary>
        /// <param name="template">Šablona.</param>
        /// <returns>Nakopírovaný obsah šablony.</returns>
        public static DependencyObject GetContent(DataTemplate template)
        {
            // The cached instance is never handed out; each caller gets its own Clone, so one
            // caller's changes never reach another.
            var pair = loadedTemplates.FirstOrDefault(i => object.ReferenceEquals(i.Item1, template));
            if (pair != null)
                return pair.Item2.Clone();
            else
            {
                // Content that is not Freezable is not cached and is loaded fresh on every call.
                var ret = template.LoadContent();
                var freezable = ret as Freezable;
                if (freezable != null)
                {
                    loadedTemplates.Add(System.Tuple.Create(template, freezable));
                    PurgeLoadedTemplates();
                    return freezable.Clone();
                }
                else
                    return ret;
            }
        }

        /// <summary>
        /// Zbaví se načtené šablony v případě že jich je v cache moc.
        /// </summary>
        private static void PurgeLoadedTemplates()
        {
            const int MaxTemplatesCount = 5;
            // Entries are added one at a time, so removing at most one keeps the count at five.
            if (loadedTemplates.Count > MaxTemplatesCount)
                loadedTemplates.RemoveAt(0);
        }
    }
}
