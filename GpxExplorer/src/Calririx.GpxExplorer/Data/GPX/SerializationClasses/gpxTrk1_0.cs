namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    using System.Xml.Serialization;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    public class gpxTrk1_0 : XmlClassWrapper<trkType> {
        public gpxTrk1_0() : base(new trkType())
        {
        }

        public gpxTrk1_0(trkType data) : base(data)
        {
        }

		
		private bool LinkAvailable()
		{
			return data.link != null;
		}

		private void CreateLink()
		{
			if (data.link == null)
				data.link = new System.Collections.Generic.List<linkType>();
		}


		private bool ExtensionsAvailable()
		{
			return data.extensions != null;
		}

		private void CreateExtensions()
		{
			if (data.extensions == null)
				data.extensions = new trackExtensionsType();
		}

		public  string name{
		    get{
			return data.name;
			}
		    set{
			data.name = value;
			}
		}

		public  string cmt{
		    get{
			return data.cmt;
			}
		    set{
			data.cmt = value;
			}
		}

		public  string desc{
		    get{
			return data.desc;
			}
		    set{
			data.desc = value;
			}
		}

		public  string src{
		    get{
			return data.src;
			}
		    set{
			data.src = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
		public  string url{
		    get{
			if (!LinkAvailable())
				return null;
			if (data.link.Count == 0)
				return null;
				
			return data.link[0].href;
			}
		    set{
			CreateLink();
			if (data.link.Count == 0)
				data.link.Add(new linkType());
			data.link[0].href = value;
			}
		}

		public  string urlname{
		    get{
			if (!LinkAvailable())
				return null;
			if (data.link.Count == 0)
				return null;
				
			return data.link[0].text;
			}
		    set{
			CreateLink();
			if (data.link.Count == 0)
				data.link.Add(new linkType());
			data.link[0].text = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public  string number{
		    get{
			return data.number;
			}
		    set{
			data.number = value;
			}
		}

		[System.Xml.Serialization.XmlAnyElementAttribute()]
		public  System.Xml.XmlElement[] Any{
		    get{
			if (!ExtensionsAvailable())
				return null;
				
			return data.extensions.Any;
			}
		    set{
			CreateExtensions();
			data.extensions.Any = value;
			}
		}

        private void CreateTrkSeg()
        {
            if (data.trkseg == null)
                data.trkseg = new System.Collections.Generic.List<trksegType>();
        }

        [System.Xml.Serialization.XmlElement("trkseg")]
        public CollectionWrapper<gpxTrkTrkseg1_0, trksegType> TrkSeg
        {
            get
            {
                CreateTrkSeg();
                return new CollectionWrapper<gpxTrkTrkseg1_0, trksegType>(data.trkseg);
            }
            set
            {
                CreateTrkSeg();
                data.trkseg = value.Data;
            }
        }

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool trackExtensionSpecified {
			get { return (SerializationOptions.GarminVersion & GarminExtensionVersions.v3) > 0;}
			set {}
		}
		
		 
		[System.Xml.Serialization.XmlElementAttribute("TrackExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
		public  TrackExtension_t trackExtension{
		    get{
			if (!ExtensionsAvailable())
				return null;
				
			return data.extensions.trackExtension;
			}
		    set{
			CreateExtensions();
			data.extensions.trackExtension = value;
			}
		}

    }

    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    [System.Serializable]
    public class gpxTrkTrkseg1_0: XmlClassWrapper<trksegType> 
    {
        public gpxTrkTrkseg1_0() : base(new trksegType()) { }

        public gpxTrkTrkseg1_0(trksegType data)
            : base(data)
        { }

        private void CreateTrkPt()
        {
            if (data.trkpt == null)
                data.trkpt = new System.Collections.Generic.List<wptType>();
        }

        [System.Xml.Serialization.XmlElement("trkpt")]
        public CollectionWrapper<gpxWpt1_0, wptType> wpt
        {
            get
            {
                CreateTrkPt();
                return new CollectionWrapper<gpxWpt1_0, wptType>(data.trkpt);
            }
            set
            {
                CreateTrkPt();
                data.trkpt = value.Data;
            }
        }

    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    public class gpxTrkTrkpt1_0 : XmlClassWrapper<wptType>
    {
        public gpxTrkTrkpt1_0() : base(new wptType())
        {
        }

        public gpxTrkTrkpt1_0(wptType data) : base(data)
        {
        }

		
		private bool LinkAvailable()
		{
			return data.link != null;
		}

		private void CreateLink()
		{
			if (data.link == null)
				data.link = new System.Collections.Generic.List<linkType>();
		}


		private bool ExtensionsAvailable()
		{
			return data.extensions != null;
		}

		private void CreateExtensions()
		{
			if (data.extensions == null)
				data.extensions = new waypointExtensionsType();
		}

		// -- BEGIN VERSION DEPENDENT RESOURCES --
		public  decimal ele{
		    get{
			return data.ele;
			}
		    set{
			data.ele = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool eleSpecified {
			get { return data.eleSpecified;}
			set { data.eleSpecified = value;}
		}
		
		public  System.DateTime time{
		    get{
			return data.time;
			}
		    set{
			data.time = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool timeSpecified {
			get { return data.timeSpecified;}
			set { data.timeSpecified = value;}
		}
		
		public  decimal magvar{
		    get{
			return data.magvar;
			}
		    set{
			data.magvar = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool magvarSpecified {
			get { return data.magvarSpecified;}
			set { data.magvarSpecified = value;}
		}
		
		public  decimal geoidheight{
		    get{
			return data.geoidheight;
			}
		    set{
			data.geoidheight = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool geoidheightSpecified {
			get { return data.geoidheightSpecified;}
			set { data.geoidheightSpecified = value;}
		}

		public  string name{
		    get{
			return data.name;
			}
		    set{
			data.name = value;
			}
		}

		public  string cmt{
		    get{
			return data.cmt;
			}
		    set{
			data.cmt = value;
			}
		}

		public  string desc{
		    get{
			return data.desc;
			}
		    set{
			data.desc = value;
			}
		}

		public  string src{
		    get{
			return data.src;
			}
		    set{
			data.src = value;
			}
		}

		[System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
		public  string url{
		    get{
			if (!LinkAvailable())
				return null;
			if (data.link.Count == 0)
				return null;
				
			return data.link[0].href;
			}
		    set{
			CreateLink();
			if (data.link.Count == 0)
				data.link.Add(new linkType());
			data.link[0].href = value;
			}
		}

		public  string urlname{
		    get{
			if (!LinkAvailable())
				return null;
			if (data.link.Count == 0)
				return null;
				
			return data.link[0].text;
			}
		    set{
			CreateLink();
			if (data.link.Count == 0)
				data.link.Add(new linkType());
			data.link[0].text = value;
			}
		}

		public  string sym{
		    get{
			return data.sym;
			}
		    set{
			data.sym = value;
			}
		}

		public  string type{
		    get{
			return data.type;
			}
		    set{
			data.type = value;
			}
		}

		public fixType1_0 fix{
			get { return (fixType1_0)data.fix;}
			set { data.fix = (fixType)value;}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool fixSpecified {
			get { return data.fixSpecified;}
			set { data.fixSpecified = value;}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
		public  string sat{
		    get{
			return data.sat;
			}
		    set{
			data.sat = value;
			}
		}
		
		public  decimal hdop{
		    get{
			return data.hdop;
			}
		    set{
			data.hdop = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool hdopSpecified {
			get { return data.hdopSpecified;}
			set { data.hdopSpecified = value;}
		}
		
		public  decimal vdop{
		    get{
			return data.vdop;
			}
		    set{
			data.vdop = value;
			}
		}
		
		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool vdopSpecified {
			get { return data.vdopSpecified;}
			set { data.vdopSpecified = value;}
		}
		
		public  decimal pdop{
		    get{
			return data.pdop;
			}
		    set{
			data.pdop = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool pdopSpecified {
			get { return data.pdopSpecified;}
			set { data.pdopSpecified = value;}
		}
		
		public  decimal ageofdgpsdata{
		    get{
			return data.ageofdgpsdata;
			}
		    set{
			data.ageofdgpsdata = value;
			}
		}

		[System.Xml.Serialization.XmlIgnoreAttribute()]
		public bool ageofdgpsdataSpecified {
			get { return data.ageofdgpsdataSpecified;}
			set { data.ageofdgpsdataSpecified = value;}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
		public  string dgpsid{
		    get{
			return data.dgpsid;
			}
		    set{
			data.dgpsid = value;
			}
		}

		[System.Xml.Serialization.XmlAnyElementAttribute()]
		public  System.Xml.XmlElement[] Any{
		    get{
			if (!ExtensionsAvailable())
				return null;
				
			return data.extensions.Any;
			}
		    set{
			CreateExtensions();
			data.extensions.Any = value;
			}
		}
		// -- END VERSION DEPENDENT RESOURCES --
		
		[System.Xml.Serialization.XmlAttributeAttribute()]
		public  decimal lat{
		    get{
			return data.lat;
			}
		    set{
			data.lat = value;
			}
		}

		[System.Xml.Serialization.XmlAttributeAttribute()]
		public  decimal lon{
		    get{
			return data.lon;
			}
		    set{
			data.lon = value;
			}
		}
    }
}
