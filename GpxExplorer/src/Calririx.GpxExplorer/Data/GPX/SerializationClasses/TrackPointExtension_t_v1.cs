namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
	using System.Xml.Serialization;

	[System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
	[System.SerializableAttribute()]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.ComponentModel.DesignerCategoryAttribute("code")]
	[System.Xml.Serialization.XmlRootAttribute("TrackPointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1", IsNullable=false)]
	[XmlType(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
	public class TrackPointExtension_t_v1 : XmlClassWrapper<TrackPointExtension_t>
	{
		public TrackPointExtension_t_v1()
			: base(new TrackPointExtension_t())
		{
		}

		public TrackPointExtension_t_v1(TrackPointExtension_t data)
			: base(data)
		{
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
	}
}
