namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    using System.Xml.Serialization;
    
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute("gpx", Namespace="http://www.topografix.com/GPX/1/0", IsNullable=false)]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class gpx1_0 : XmlClassWrapper<gpxType> {


        public gpx1_0()
            : base (new gpxType() ) {
        }
        
        public gpx1_0(gpxType data)
            : base(data) {
        }

        private bool ExtensionsAvailable()
        {
            return data.extensions != null;
        }

        private bool EmailAvailable()
        {
            if (!AuthorAvailable())
                return false;
            if (data.metadata.author.email == null)
                return false;
            return true;
        }
        
        private void CreateExtensions()
        {
            if (data.extensions == null)
                data.extensions = new extensionsType();
        }

        private void CreateMetadata()
        {
            if (data.metadata == null)
                data.metadata = new metadataType();
        }

        private void CreateAuthor()
        {
            CreateMetadata();
            if (data.metadata.author == null)
                data.metadata.author = new personType();
        }

        private void CreateEmail()
        {
            CreateAuthor();
            if (data.metadata.author.email == null)
                data.metadata.author.email = new emailType();
        }

        private void CreateAuthorLink()
        {
            CreateAuthor();
            if (data.metadata.author.link == null)
                data.metadata.author.link = new linkType();
        }

        private void CreateBounds()
        {
            CreateMetadata();
            if (data.metadata.bounds == null)
                data.metadata.bounds = new boundsType();
        }

        private bool MetadataAvailable()
        {
            if (data.metadata == null)
                return false;
            return true;
        }

        private bool BoundsAvailable()
        {
            if (!MetadataAvailable())
                return false;
            if (data.metadata.bounds == null)
                return false;
            return true;
        }

        private bool AuthorAvailable()
        {
            if (!MetadataAvailable())
                return false;
            if (data.metadata.author == null)
                return false;
            return true;
        }

        private bool AuthorLinkAvailable()
        {
            if (!AuthorAvailable())
                return false;
            if (data.metadata.author.link == null)
                return false;
            return true;
        }

        public string name
        {
            get
            {
                if (!MetadataAvailable())
                    return null;
                return data.metadata.name;
            }
            set
            {
                CreateMetadata();
                data.metadata.name = value;
            }
        }

        public string desc
        {
            get
            {
                if (!MetadataAvailable())
                    return null;
                return data.metadata.desc;
            }
            set
            {
                CreateMetadata();
                data.metadata.desc = value;
            }
        }

        public string author
        {
            get
            {
                if (!AuthorAvailable())
                    return null;
                return data.metadata.author.name;
            }
            set
            {
                CreateAuthor();
                data.metadata.author.name = value;
            }
        }

        public string email
        {
            get
            {
                if (!EmailAvailable())
                    return null;
                return data.metadata.author.email.ToString();
            }
            set
            {
                CreateEmail();
                data.metadata.author.email = emailType.FromString(value);
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string url
        {
            get
            {
                if (!AuthorLinkAvailable())
                    return null;
                return data.metadata.author.link.href;
            }
            set
            {
                CreateAuthorLink();
                data.metadata.author.link.href = value;
            }
        }

        public string urlname
        {
            get
            {
                if (!AuthorLinkAvailable())
                    return null;
                return data.metadata.author.link.text;
            }
            set
            {
                CreateAuthorLink();
                data.metadata.author.link.text = value;
            }
        }

        public System.DateTime time
        {
            get
            {
                if (!MetadataAvailable())
                    return default(System.DateTime);
                return data.metadata.time;
            }
            set
            {
                CreateMetadata();
                data.metadata.time = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timeSpecified
        {
            get
            {
                if (!MetadataAvailable())
                    return false;
                return data.metadata.timeSpecified;
            }
            set
            {
                CreateMetadata();
                data.metadata.timeSpecified = value;
            }
        }

        public string keywords
        {
            get
            {
                if (!MetadataAvailable())
                    return null;
                return data.metadata.keywords;
            }
            set
            {
                CreateMetadata();
                data.metadata.keywords = value;
            }
        }

        public boundsType1_0 bounds
        {
            get
            {
                if (!BoundsAvailable())
                    return null;
                return new boundsType1_0(data.metadata.bounds);
            }
            set
            {
                CreateBounds();
                data.metadata.bounds = value.WrappedData;
            }
        }


        private void CreateWpt()
        {
            if (data.wpt == null)
                data.wpt = new System.Collections.Generic.List<wptType>();
        }
        private void CreateRte()
        {
            if (data.rte == null)
                data.rte = new System.Collections.Generic.List<rteType>();
        }
        private void CreateTrk()
        {
            if (data.trk == null)
                data.trk = new System.Collections.Generic.List<trkType>();
        }

        [System.Xml.Serialization.XmlElementAttribute("wpt")]
        public CollectionWrapper<gpxWpt1_0, wptType> wpt {
            get {
                CreateWpt();
                return new CollectionWrapper<gpxWpt1_0, wptType>(data.wpt);
            }
            set {
                CreateWpt();
                data.wpt = value.Data;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("rte")]
        public CollectionWrapper<gpxRte1_0, rteType> rte {
            get {
                CreateRte();
                return new CollectionWrapper<gpxRte1_0, rteType>(data.rte);
            }
            set {
                CreateRte();
                data.rte = value.Data;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("trk")]
        public CollectionWrapper<gpxTrk1_0, trkType> trk {
            get {
                CreateTrk();
                return new CollectionWrapper<gpxTrk1_0, trkType>(data.trk);
            }
            set {
                CreateTrk();
                data.trk = value.Data;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any
        {
            get
            {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.Any;
            }
            set
            {
                CreateExtensions();
                data.extensions.Any = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version
        {
            get
            {
                return "1.0";
            }
            set
            {
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string creator
        {
            get
            {
                return data.creator;
            }
            set
            {
                data.creator = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class boundsType1_0 : XmlClassWrapper<boundsType> {


        public boundsType1_0()
            : base (new boundsType() ) {
        }
        
        public boundsType1_0(boundsType data)
            : base(data) {
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal minlat
        {
            get
            {
                return data.minlat;
            }
            set
            {
                data.minlat = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal minlon
        {
            get
            {
                return data.minlon;
            }
            set
            {
                data.minlon = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal maxlat
        {
            get
            {
                return data.maxlat;
            }
            set
            {
                data.maxlat = value;
            }
        }

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal maxlon
        {
            get
            {
                return data.maxlon;
            }
            set
            {
                data.maxlon = value;
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class gpxWpt1_0 : XmlClassWrapper<wptType> {


        public gpxWpt1_0()
            : base (new wptType() ) {
        }
        
        public gpxWpt1_0(wptType data)
            : base(data) {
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
        public decimal ele {
            get {
                return data.ele;
            }
            set {
                data.ele = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eleSpecified {
            get {
                return data.eleSpecified;
            }
            set {
                data.eleSpecified = value;
            }
        }

        public System.DateTime time {
            get {
                return data.time;
            }
            set {
                data.time = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timeSpecified {
            get {
                return data.timeSpecified;
            }
            set {
                data.timeSpecified = value;
            }
        }

        public decimal magvar {
            get {
                return data.magvar;
            }
            set {
                data.magvar = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool magvarSpecified {
            get {
                return data.magvarSpecified;
            }
            set {
                data.magvarSpecified = value;
            }
        }

        public decimal geoidheight {
            get {
                return data.geoidheight;
            }
            set {
                data.geoidheight = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool geoidheightSpecified {
            get {
                return data.geoidheightSpecified;
            }
            set {
                data.geoidheightSpecified = value;
            }
        }
        
        public string name {
            get {
                return data.name;
            }
            set {
                data.name = value;
            }
        }
        
        public string cmt {
            get {
                return data.cmt;
            }
            set {
                data.cmt = value;
            }
        }
        
        public string desc {
            get {
                return data.desc;
            }
            set {
                data.desc = value;
            }
        }
        
        public string src {
            get {
                return data.src;
            }
            set {
                data.src = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string url {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].href;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].href = value;
            }
        }
        
        public string urlname {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].text;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].text = value;
            }
        }
        
        public string sym {
            get {
                return data.sym;
            }
            set {
                data.sym = value;
            }
        }
        
        public string type {
            get {
                return data.type;
            }
            set {
                data.type = value;
            }
        }
        
        public fixType1_0 fix {
            get {
                return (fixType1_0)data.fix;
            }
            set {
                data.fix = (fixType)value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fixSpecified {
            get {
                return data.fixSpecified;
            }
            set {
                data.fixSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string sat {
            get {
                return data.sat;
            }
            set {
                data.sat = value;
            }
        }
        
        public decimal hdop {
            get {
                return data.hdop;
            }
            set {
                data.hdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hdopSpecified {
            get {
                return data.hdopSpecified;
            }
            set {
                data.hdopSpecified = value;
            }
        }
        
        public decimal vdop {
            get {
                return data.vdop;
            }
            set {
                data.vdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vdopSpecified {
            get {
                return data.vdopSpecified;
            }
            set {
                data.vdopSpecified = value;
            }
        }
        
        public decimal pdop {
            get {
                return data.pdop;
            }
            set {
                data.pdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pdopSpecified {
            get {
                return data.pdopSpecified;
            }
            set {
                data.pdopSpecified = value;
            }
        }
        
        public decimal ageofdgpsdata {
            get {
                return data.ageofdgpsdata;
            }
            set {
                data.ageofdgpsdata = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ageofdgpsdataSpecified {
            get {
                return data.ageofdgpsdataSpecified;
            }
            set {
                data.ageofdgpsdataSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string dgpsid {
            get {
                return data.dgpsid;
            }
            set {
                data.dgpsid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.Any;
            }
            set {
                CreateExtensions();
                data.extensions.Any = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lat {
            get {
                return data.lat;
            }
            set {
                data.lat = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lon {
            get {
                return data.lon;
            }
            set {
                data.lon = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("cache", Namespace="http://www.groundspeak.com/cache/1/1")]
        public cache geocache {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.geocache;
            }
            set {
                CreateExtensions();
                data.extensions.geocache = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("cache", Namespace="http://www.groundspeak.com/cache/1/0")]
        public cache1_0 geocache1_0 {
            get {
                if (geocache == null)
                    return null;
                return new cache1_0(geocache);
            }
            set {
                geocache = value.WrappedData;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool geocacheSpecified {
            get {
                return (SerializationOptions.GroundspeakVersion & GroundspeakExtensionVersions.v1_1) > 0;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool geocache1_0Specified {
            get {
                return (SerializationOptions.GroundspeakVersion & GroundspeakExtensionVersions.v1_0) > 0;
            }
            set {
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("WaypointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public WaypointExtension_t waypointExtension {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.waypointExtension;
            }
            set {
                CreateExtensions();
                data.extensions.waypointExtension = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RoutePointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public RoutePointExtension_t routePointExtension {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.routePointExtension;
            }
            set {
                CreateExtensions();
                data.extensions.routePointExtension = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TrackPointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public TrackPointExtension_t trackPointExtension {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.trackPointExtension;
            }
            set {
                CreateExtensions();
                data.extensions.trackPointExtension = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("WaypointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v2")]
        public WaypointExtension_t_v2 waypointExtension_v2 {
            get {
                if (waypointExtension == null)
                    return null;
                return new WaypointExtension_t_v2(waypointExtension);
            }
            set {
                waypointExtension = value.WrappedData;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("TrackPointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v2")]
        public TrackPointExtension_t_v2 trackPointExtension_v2 {
            get {
                if (trackPointExtension == null)
                    return null;
                return new TrackPointExtension_t_v2(trackPointExtension);
            }
            set {
                trackPointExtension = value.WrappedData;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("WaypointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
        public WaypointExtension_t_v1 waypointExtension_v1 {
            get {
                if (waypointExtension == null)
                    return null;
                return new WaypointExtension_t_v1(waypointExtension);
            }
            set {
                waypointExtension = value.WrappedData;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("TrackPointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
        public TrackPointExtension_t_v1 trackPointExtension_v1 {
            get {
                if (trackPointExtension == null)
                    return null;
                return new TrackPointExtension_t_v1(trackPointExtension);
            }
            set {
                trackPointExtension = value.WrappedData;
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waypointExtensionSpecified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v3) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routePointExtensionSpecified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v3) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackPointExtensionSpecified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v3) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waypointExtension_v2Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v2) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackPointExtension_v2Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v2) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool waypointExtension_v1Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v1) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool trackPointExtension_v1Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v1) > 0;
            }
            set {
            }
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class gpxRte1_0 : XmlClassWrapper<rteType> {


        public gpxRte1_0()
            : base (new rteType() ) {
        }
        
        public gpxRte1_0(rteType data)
            : base(data) {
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
        private void CreateRtePoints()
        {
            if (data.rtept == null)
                data.rtept = new System.Collections.Generic.List<wptType>();
        }
        private bool ExtensionsAvailable()
        {
            return data.extensions != null;
        }
        private void CreateExtensions()
        {
            if (data.extensions == null)
                data.extensions = new routeExtensionsType();
        }
        public string name {
            get {
                return data.name;
            }
            set {
                data.name = value;
            }
        }
        
        public string cmt {
            get {
                return data.cmt;
            }
            set {
                data.cmt = value;
            }
        }
        
        public string desc {
            get {
                return data.desc;
            }
            set {
                data.desc = value;
            }
        }
        
        public string src {
            get {
                return data.src;
            }
            set {
                data.src = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string url {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].href;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].href = value;
            }
        }
        
        public string urlname {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].text;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].text = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string number {
            get {
                return data.number;
            }
            set {
                data.number = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.Any;
            }
            set {
                CreateExtensions();
                data.extensions.Any = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute("rtept")]
        public CollectionWrapper<gpxRteRtept1_0, wptType> rtept {
            get {
                CreateRtePoints();
                return new CollectionWrapper<gpxRteRtept1_0, wptType>(data.rtept);
            }
            set {
                CreateRtePoints();
                data.rtept = value.Data;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RouteExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public RouteExtension_t routeExtension {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.routeExtension;
            }
            set {
                CreateExtensions();
                data.extensions.routeExtension = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute("RouteExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v2")]
        public RouteExtension_t_v2 routeExtension_v2 {
            get {
                if (routeExtension == null)
                    return null;
                return new RouteExtension_t_v2(routeExtension);
            }
            set {
                routeExtension = value.WrappedData;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("RouteExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
        public RouteExtension_t_v1 routeExtension_v1 {
            get {
                if (routeExtension == null)
                    return null;
                return new RouteExtension_t_v1(routeExtension);
            }
            set {
                routeExtension = value.WrappedData;
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routeExtensionSpecified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v3) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routeExtension_v2Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v2) > 0;
            }
            set {
            }
        }
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool routeExtension_v1Specified {
            get {
                return (SerializationOptions.GarminVersion & GarminExtensionVersions.v1) > 0;
            }
            set {
            }
        }
    }
    
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.topografix.com/GPX/1/0")]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class gpxRteRtept1_0 : XmlClassWrapper<wptType> {


        public gpxRteRtept1_0()
            : base (new wptType() ) {
        }
        
        public gpxRteRtept1_0(wptType data)
            : base(data) {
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
        public decimal ele {
            get {
                return data.ele;
            }
            set {
                data.ele = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eleSpecified {
            get {
                return data.eleSpecified;
            }
            set {
                data.eleSpecified = value;
            }
        }

        public System.DateTime time {
            get {
                return data.time;
            }
            set {
                data.time = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timeSpecified {
            get {
                return data.timeSpecified;
            }
            set {
                data.timeSpecified = value;
            }
        }

        public decimal magvar {
            get {
                return data.magvar;
            }
            set {
                data.magvar = value;
            }
        }

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool magvarSpecified {
            get {
                return data.magvarSpecified;
            }
            set {
                data.magvarSpecified = value;
            }
        }

        public decimal geoidheight {
            get {
                return data.geoidheight;
            }
            set {
                data.geoidheight = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool geoidheightSpecified {
            get {
                return data.geoidheightSpecified;
            }
            set {
                data.geoidheightSpecified = value;
            }
        }
        
        public string name {
            get {
                return data.name;
            }
            set {
                data.name = value;
            }
        }
        
        public string cmt {
            get {
                return data.cmt;
            }
            set {
                data.cmt = value;
            }
        }
        
        public string desc {
            get {
                return data.desc;
            }
            set {
                data.desc = value;
            }
        }
        
        public string src {
            get {
                return data.src;
            }
            set {
                data.src = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="anyURI")]
        public string url {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].href;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].href = value;
            }
        }
        
        public string urlname {
            get {
                if (!LinkAvailable())
                    return null;
                if (data.link.Count == 0)
                    return null;
                return data.link[0].text;
            }
            set {
                CreateLink();
                if (data.link.Count == 0)
                    data.link.Add(new linkType());
                data.link[0].text = value;
            }
        }
        
        public string sym {
            get {
                return data.sym;
            }
            set {
                data.sym = value;
            }
        }
        
        public string type {
            get {
                return data.type;
            }
            set {
                data.type = value;
            }
        }
        
        public fixType1_0 fix {
            get {
                return (fixType1_0)data.fix;
            }
            set {
                data.fix = (fixType)value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fixSpecified {
            get {
                return data.fixSpecified;
            }
            set {
                data.fixSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string sat {
            get {
                return data.sat;
            }
            set {
                data.sat = value;
            }
        }
        
        public decimal hdop {
            get {
                return data.hdop;
            }
            set {
                data.hdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hdopSpecified {
            get {
                return data.hdopSpecified;
            }
            set {
                data.hdopSpecified = value;
            }
        }
        
        public decimal vdop {
            get {
                return data.vdop;
            }
            set {
                data.vdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vdopSpecified {
            get {
                return data.vdopSpecified;
            }
            set {
                data.vdopSpecified = value;
            }
        }
        
        public decimal pdop {
            get {
                return data.pdop;
            }
            set {
                data.pdop = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pdopSpecified {
            get {
                return data.pdopSpecified;
            }
            set {
                data.pdopSpecified = value;
            }
        }
        
        public decimal ageofdgpsdata {
            get {
                return data.ageofdgpsdata;
            }
            set {
                data.ageofdgpsdata = value;
            }
        }
        
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ageofdgpsdataSpecified {
            get {
                return data.ageofdgpsdataSpecified;
            }
            set {
                data.ageofdgpsdataSpecified = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string dgpsid {
            get {
                return data.dgpsid;
            }
            set {
                data.dgpsid = value;
            }
        }
        
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any {
            get {
                if (!ExtensionsAvailable())
                    return null;
                return data.extensions.Any;
            }
            set {
                CreateExtensions();
                data.extensions.Any = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lat {
            get {
                return data.lat;
            }
            set {
                data.lat = value;
            }
        }
        
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lon {
            get {
                return data.lon;
            }
            set {
                data.lon = value;
            }
        }
    }
}
