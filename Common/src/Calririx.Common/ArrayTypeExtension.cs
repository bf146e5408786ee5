using System;
using System.Windows.Markup;

namespace Calririx.Common
{
	/// <summary>
	/// Markup extension pro vytvoření typu pole, vhodné pro vytváření instancí polí v XAMLu. Používá se Objentace '{local:ArrayType Type=local:EnumItem}', kde local je namespace typu prvků pole a local:EnumItem je typ položky pole.
	/// Exemple: `<ComboBox ItemsSource="{Binding Data={local:ArrayType local:EnumItem}, Path=., Mode=OneTime}" />`
	/// </summary>
	public class ArrayTypeExtension : MarkupExtension
	{
		public ArrayTypeExtension()
		{
		}

		public ArrayTypeExtension(Type type)
		{
			this.Type = type;
		}

		public Type Type
		{
			get;
			set;
		}

		public override object ProvideValue(IServiceProvider serviceProvider)
		{
			// The parameterless constructor leaves Type null, so XAML must set Type; otherwise
			// there is no element type to build from.
			if (Type == null)
				throw new System.NullReferenceException("ArrayTypeExtension: Typ pole není definován");
			// Yields the array type itself, e.g. EnumItem[], not an array instance.
			return Type.MakeArrayType();
		}
	}
}
