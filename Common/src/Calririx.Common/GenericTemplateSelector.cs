/*
 * Chooses a WPF data template by the runtime type of the bound item, using a list of
 * type-to-template definitions that XAML can fill as element content.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Markup;

namespace Calririx.Common
{
	[ContentProperty("Templates")]
	public class GenericTemplateSelector : DataTemplateSelector
	{
		List<TemplateDefinition> templates = new List<TemplateDefinition>();

		public List<TemplateDefinition> Templates
		{
			get { return templates; }
			set { templates = value; }
		}

		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (item == null) return null;

			Type itemType = item.GetType();
			// The first matching definition in list order wins, so a base-type definition placed
			// before a subtype's also catches the subtype unless its IncludeInherited is false; a
			// null item or no match yields null.
			foreach (var tmplDef in templates)
			{
				if (tmplDef.ObjectType == itemType) return tmplDef.Template;
				if (tmplDef.ObjectType.IsAssignableFrom(itemType) && tmplDef.IncludeInherited) return tmplDef.Template;
			}
			return null;
		}
	}

	[ContentProperty("Template")]
	public class TemplateDefinition
	{
		bool includeInherited = true;

		public bool IncludeInherited
		{
			get { return includeInherited; }
			set { includeInherited = value; }
		}
		public Type ObjectType { get; set; }
		public DataTemplate Template { get; set; }
	}
}
