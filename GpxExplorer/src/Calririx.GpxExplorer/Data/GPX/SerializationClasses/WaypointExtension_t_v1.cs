namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlRootAttribute("WaypointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1", IsNullable=false)]
	[XmlType(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
	public class WaypointExtension_t_v1: XmlClassWrapper<WaypointExtension_t>
	{
		public WaypointExtension_t_v1()
			: base(new WaypointExtension_t())
		{
		}

		public WaypointExtension_t_v1(WaypointExtension_t data)
			: base(data)
		{
		}

		public double Proximity
		{
			get
			{
				return data.Proximity;
			}
			set
			{
				data.Proximity = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ProximitySpecified
		{
			get
			{
				return data.ProximitySpecified;
			}
			set
			{
				data.ProximitySpecified = value;
			}
		}

		public double Temperature
		{
			get
			{
				return data.Temperature;
			}
			set
			{
				data.Temperature = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool TemperatureSpecified
		{
			get
			{
				return data.TemperatureSpecified;
			}
			set
			{
				data.TemperatureSpecified = value;
			}
		}

		public double Depth
		{
			get
			{
				return data.Depth;
			}
			set
			{
				data.Depth = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool DepthSpecified
		{
			get
			{
				return data.DepthSpecified;
			}
			set
			{
				data.DepthSpecified = value;
			}
		}

		public DisplayMode_t_v1 DisplayMode
		{
			get
			{
				return (DisplayMode_t_v1)data.DisplayMode;
			}
			set
			{
				data.DisplayMode = (DisplayMode_t)value;
			}
		}

		[System.Xml.Serialization.XmlArrayItemAttribute("Category", IsNullable=false)]
		public string[] Categories
		{
			get
			{
				return data.Categories;
			}
			set
			{
				data.Categories = value;
			}
		}
	}
}
