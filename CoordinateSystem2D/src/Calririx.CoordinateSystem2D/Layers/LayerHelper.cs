namespace Calririx.CoordinateSystem2D.Layers
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Pomocná třída pro <see cref="LayerBase"/>.
    /// </summary>
	public static class LayerHelper
	{
        /// <summary>
        /// Vytvoří obsah šablony.
        /// </summary>
        /// <typeparam name="T">Typ dat.</typeparam>
        /// <param name="template">Šablona.</param>
        /// <param name="selector">Selektor šablon.</param>
        /// <param name="data">Data nad kterými se provádí výbor.</param>
        /// <returns>Vygenerovaný obsah.</returns>
        public static FrameworkElement CreateContent<T>(DataTemplate template, DataTemplateSelector selector, IEnumerable<T> data)
        {
            // Uses each item itself as DataContext and applies no decorator.
            return CreateContent<T>(template, selector, data, o => o, null);
        }

        /// <summary>
        /// Vytvoří obsah šablony.
        /// </summary>
        /// <typeparam name="T">Typ dat.</typeparam>
        /// <param name="template">Šablona.</param>
        /// <param name="selector">Selektor šablon.</param>
        /// <param name="data">Data nad kterými se provádí výbor.</param>
        /// <param name="dataContextSelector">Funkce vracející DataContext k objektu T.</param>
        /// <param name="decorator">Funkce uprávující vygenerovaný obsah tak aby odpovídal objektu T.</param>
        /// <returns>Vygenerovaný obsah.</returns>
        public static FrameworkElement CreateContent<T>(DataTemplate template, DataTemplateSelector selector, IEnumerable<T> data, Func<T, object> dataContextSelector, Action<UIElement, T> decorator)
        {
            // Returns null rather than an empty panel when no template source is set or no item
            // produced content.
            if (template == null && selector == null)
                return null;

            var panel = new StackPanel();
            foreach (var point in data)
            {
                // Items for which the selector finds no template are skipped.
                var child = CreateContent(template, selector, point, panel, dataContextSelector, decorator);
                if (child != null)
                    panel.Children.Add(child);
            }

            if (panel.Children.Count == 0)
                return null;

            return panel;
        }

        /// <summary>
        /// Vytvoří obsah šablony.
        /// </summary>
        /// <typeparam name="T">Typ dat.</typeparam>
        /// <param name="template">Šablona.</param>
        /// <param name="selector">Selektor šablon.</param>
        /// <param name="dataObject">Objekt nad kterým se provádi výbor.</param>
        /// <param name="container">Kontejned do něhož je objekt vkládán.</param>
        /// <returns>Vygenerovaný obsah.</returns>
        public static UIElement CreateContent<T>(DataTemplate template, DataTemplateSelector selector, T dataObject, DependencyObject container)
        {
            // No selector function and no decorator, so the object itself becomes the DataContext.
            return CreateContent(template, selector, dataObject, container, null, null);
        }

        /// <summary>
        /// Vytvoří obsah šablony.
        /// </summary>
        /// <typeparam name="T">Typ dat.</typeparam>
        /// <param name="template">Šablona.</param>
        /// <param name="selector">Selektor šablon.</param>
        /// <param name="dataObject">Objekt nad kterým se provádi výbor.</param>
        /// <param name="container">Kontejned do něhož je objekt vkládán.</param>
        /// <param name="dataContextSelector">Funkce vracející DataContext k objektu T.</param>
        /// <param name="decorator">Funkce uprávující vygenerovaný obsah tak aby odpovídal objektu T.</param>
        /// <returns>Vygenerovaný obsah.</returns>
        public static UIElement CreateContent<T>(DataTemplate template, DataTemplateSelector selector, T dataObject, DependencyObject container, Func<T, object> dataContextSelector, Action<UIElement, T> decorator)
        {
            UIElement child;
            object dataContext;
            // The selector function's result, not the raw object, is what the template selector
            // and the DataContext receive.
            if (dataContextSelector != null)
                dataContext = dataContextSelector(dataObject);
            else
                dataContext = dataObject;

            // An explicit template always wins, and the selector is asked only when template is
            // null. Each call loads a fresh copy of the template's content.
            if (template != null)
                child = template.LoadContent() as UIElement;
            else if (selector != null && (template = selector.SelectTemplate(dataContext, container)) != null)
                child = template.LoadContent() as UIElement;
            else
                return null;

            // Only a FrameworkElement can take a DataContext. Other UIElements are returned
            // without one.
            var elem = child as FrameworkElement;
            if (elem != null)
                elem.DataContext = dataContext;

            // The decorator gets the original object, not the DataContext.
            if (decorator != null)
                decorator(child, dataObject);

            return child;
        }
	}
}
