/*
 * XmlSerializer classes for a GPX 1.1 document. The gpx root holds metadata and lists of
 * waypoints, routes and tracks. Tracks hold segments, and every kind of point shares wptType.
 * Public fields map to elements of the same name unless marked as attributes. Each optional
 * value-typed field has an XmlIgnore companion ...Specified flag: the serializer writes the
 * element only when the flag is true and sets the flag when it reads one. Lists start empty so
 * callers can add without null checks. The extension subclasses add typed extension elements
 * beside an Any array.
 */
namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    using System.Collections.Generic;
    using System.Xml.Serialization;

    // GPX 1.1 (http://www.topografix.com/GPX/1/1) with the Garmin v3 and Groundspeak 1.1 extensions.
    // The GPX 1.0 classes (gpx1_0, gpxWpt1_0, ...) wrap these objects.

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    [System.Xml.Serialization.XmlRootAttribute("gpx", Namespace="http://www.topografix.com/GPX/1/1", IsNullable=false)]
    public class gpxType {
        /// <summary>
        /// Null when the document has no metadata element.
        /// </summary>
        public metadataType metadata;

        /// <summary>
        /// XmlElement on a list writes one wpt element per item directly under gpx, with no wrapper
        /// element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("wpt")]
        public List<wptType> wpt = new List<wptType>();

        [System.Xml.Serialization.XmlElementAttribute("rte")]
        public List<rteType> rte = new List<rteType>();

        [System.Xml.Serialization.XmlElementAttribute("trk")]
        public List<trkType> trk = new List<trkType>();

        public extensionsType extensions;

        /// <summary>
        /// Written as an attribute; a new object defaults to "1.1".
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string version = "1.1";

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string creator;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class metadataType {
        public string name;

        public string desc;

        public personType author;

        /// <summary>
        /// Paired with timeSpecified. While that flag is false the element is not written, and the
        /// default DateTime here means nothing.
        /// </summary>
        public System.DateTime time;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timeSpecified;

        public string keywords;

        /// <summary>
        /// Optional; stays null unless a bounds element is present.
        /// </summary>
        public boundsType bounds;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class personType {
        public string name;

        public emailType email;

        public linkType link;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class emailType {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string id;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string domain;

        /// <summary>
        /// Splits at the first '@'. The text before it becomes id and the rest, including any later
        /// '@', becomes domain. Without an '@' the whole text is the id and domain stays null; null
        /// input gives null.
        /// </summary>
        public static emailType FromString(string address) {
            if (address == null)
                return null;
            int at = address.IndexOf('@');
            if (at < 0)
                return new emailType() { id = address };
            return new emailType() { id = address.Substring(0, at), domain = address.Substring(at + 1) };
        }

        public override string ToString() {
            // Rebuilds the text: with a null domain only id is returned, so text without '@' comes
            // back unchanged.
            return domain == null ? id : id + "@" + domain;
        }
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class linkType {
        public string text;

        /// <summary>
        /// The DataType only names the schema type; the value is kept and written as plain text.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute(DataType="anyURI")]
        public string href;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class boundsType {
        /// <summary>
        /// The four bounds values are required attributes with no Specified flags, so they are
        /// always written.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal minlat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal minlon;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal maxlat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal maxlon;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class wptType {
        /// <summary>
        /// Elevation is written only when eleSpecified is true; the same pairing holds for magvar,
        /// geoidheight, hdop, vdop, pdop and ageofdgpsdata.
        /// </summary>
        public decimal ele;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool eleSpecified;

        public System.DateTime time;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool timeSpecified;

        public decimal magvar;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool magvarSpecified;

        public decimal geoidheight;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool geoidheightSpecified;

        public string name;

        public string cmt;

        public string desc;

        public string src;

        [System.Xml.Serialization.XmlElementAttribute("link")]
        public List<linkType> link = new List<linkType>();

        /// <summary>
        /// The symbol name is kept as free text.
        /// </summary>
        public string sym;

        public string type;

        /// <summary>
        /// Written only when fixSpecified is true; the XmlEnum names on fixType give the "2d" and
        /// "3d" text.
        /// </summary>
        public fixType fix;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool fixSpecified;

        /// <summary>
        /// The count is kept as a string, so no numeric parsing happens here.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string sat;

        public decimal hdop;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool hdopSpecified;

        public decimal vdop;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool vdopSpecified;

        public decimal pdop;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool pdopSpecified;

        public decimal ageofdgpsdata;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ageofdgpsdataSpecified;

        [System.Xml.Serialization.XmlElementAttribute(DataType="integer")]
        public string dgpsid;

        /// <summary>
        /// Declared as the point extension subclass, so waypoint, route-point and track-point
        /// extension elements can all be read into their own slots.
        /// </summary>
        public waypointExtensionsType extensions;

        /// <summary>
        /// Latitude and longitude are required attributes held as decimal, so no Specified flag
        /// guards them.
        /// </summary>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lat;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lon;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class rteType {
        public string name;

        public string cmt;

        public string desc;

        public string src;

        [System.Xml.Serialization.XmlElementAttribute("link")]
        public List<linkType> link = new List<linkType>();

        /// <summary>
        /// The route number is kept as text, like sat.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string number;

        public routeExtensionsType extensions;

        /// <summary>
        /// Each rtept element becomes one wptType, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("rtept")]
        public List<wptType> rtept = new List<wptType>();
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class trkType {
        public string name;

        public string cmt;

        public string desc;

        public string src;

        [System.Xml.Serialization.XmlElementAttribute("link")]
        public List<linkType> link = new List<linkType>();

        [System.Xml.Serialization.XmlElementAttribute(DataType="nonNegativeInteger")]
        public string number;

        public trackExtensionsType extensions;

        /// <summary>
        /// Segments keep document order; a track with no trkseg elements keeps an empty list.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("trkseg")]
        public List<trksegType> trkseg = new List<trksegType>();
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class trksegType {
        /// <summary>
        /// Track points of one segment, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("trkpt")]
        public List<wptType> trkpt = new List<wptType>();
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class extensionsType {
        /// <summary>
        /// Collects child elements that no typed field of the subclass claims, so unknown
        /// extensions survive a read and write.
        /// </summary>
        [System.Xml.Serialization.XmlAnyElementAttribute()]
        public System.Xml.XmlElement[] Any;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class waypointExtensionsType : extensionsType {
        /// <summary>
        /// This element lives in its own namespace, so only a cache element in that namespace fills
        /// it.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("cache", Namespace="http://www.groundspeak.com/cache/1/1")]
        public cache geocache;

        /// <summary>
        /// Each typed extension slot binds its own element name; any slot whose element is absent
        /// stays null.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("WaypointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public WaypointExtension_t waypointExtension;

        [System.Xml.Serialization.XmlElementAttribute("RoutePointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public RoutePointExtension_t routePointExtension;

        [System.Xml.Serialization.XmlElementAttribute("TrackPointExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public TrackPointExtension_t trackPointExtension;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class routeExtensionsType : extensionsType {
        /// <summary>
        /// A route's colour extension is read and written through this slot.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("RouteExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public RouteExtension_t routeExtension;
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public class trackExtensionsType : extensionsType {
        /// <summary>
        /// The track counterpart of routeExtension, filled only from a TrackExtension element.
        /// </summary>
        [System.Xml.Serialization.XmlElementAttribute("TrackExtension", Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
        public TrackExtension_t trackExtension;
    }
}
