/*
 * Provides a XAML markup extension that shows the localized string for Key. The string comes as a
 * binding to LocalizationManager's indexer, so the text updates whenever the manager reports a
 * change. When Binding is also given, both bindings feed LocalizationConverter through a
 * MultiBinding. Without Binding, the plain localization binding is returned in the form the target
 * needs.
 */
using System;
using System.Windows.Markup;
using System.Windows.Data;

namespace Calririx.GpxExplorer.Localization
{
    public class LocExtension : MarkupExtension
    {
        public LocExtension(string key)
        {
            this.Key = key;
        }

        public LocExtension()
        {
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Binding != null)
            {
                // Vytvoř multibidning s converterem, který vezme řetězec a dosadí do formátu výstupu jiného bindingu 
                MultiBinding multiBinding = new MultiBinding()
                {
                    Bindings = {
                            LocalizationManager.Instance.GetBinding(Key),
                            Binding
                        },
                    Converter = new LocalizationConverter()
                };

                return multiBinding.ProvideValue(serviceProvider);
            }
            else
            {
                var ret = LocalizationManager.Instance.GetBinding(Key);

                IProvideValueTarget provider = serviceProvider.GetService(typeof(IProvideValueTarget))
                    as IProvideValueTarget;

                // Inside a Setter the Binding object itself must be the value, so it is returned
                // unevaluated. Elsewhere, ProvideValue turns it into a live binding expression on
                // the target property.
                if (provider.TargetObject.GetType() == typeof(System.Windows.Setter))
                    // používáme v TemplateBuilder
                    return ret;
                else
                    // používáme v XAML
                    return ret.ProvideValue(serviceProvider);
            }
        }

        /// <summary>
        /// This lets XAML map the single constructor argument onto Key, so {Loc someKey} and
        /// Key=someKey mean the same.
        /// </summary>
        [ConstructorArgument("key")]
        public string Key { get; set; }
        public BindingBase Binding { get; set; } 
    }
}
