namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
	using System.Xml.Serialization;
	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[XmlType(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
	[System.Xml.Serialization.XmlRootAttribute("RouteExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1", IsNullable=false)]
	public class RouteExtension_t_v1 : XmlClassWrapper<RouteExtension_t>
	{
		public RouteExtension_t_v1()
			: base(new RouteExtension_t())
		{
		}

		public RouteExtension_t_v1(RouteExtension_t data)
			: base(data)
		{
		}

		public bool IsAutoNamed
		{
			get
			{
				return data.IsAutoNamed;
			}
			set
			{
				data.IsAutoNamed = value;
			}
		}
	}
}
