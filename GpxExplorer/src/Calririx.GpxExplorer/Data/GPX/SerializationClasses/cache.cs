using System.Xml.Serialization;

namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace = "http://www.groundspeak.com/cache/1/1", IsNullable = false)]
    public partial class cache {
        public string name;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> lastUpdated;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lastUpdatedSpecified;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public System.Nullable<System.DateTime> exported;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool exportedSpecified;

        public string placed_by;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public cacheOwner owner;

        public string type;

        public string container;

        [System.Xml.Serialization.XmlArrayItemAttribute("attribute")]
        public System.Collections.Generic.List<cacheAttribute> attributes;

        public double difficulty;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool difficultySpecified;

        public double terrain;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool terrainSpecified;

        public string country;

        public string state;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public cacheShort_description short_description;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public cacheLong_description long_description;

        public string encoded_hints;

        [System.Xml.Serialization.XmlArrayItemAttribute("log", IsNullable = false)]
        public System.Collections.Generic.List<cacheLog> logs;

        [System.Xml.Serialization.XmlArrayItemAttribute("travelbug", IsNullable = false)]
        public System.Collections.Generic.List<cacheTravelbug> travelbugs;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string available;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string archived;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheOwner {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheAttribute {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public sbyte inc;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool incSpecified;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheShort_description {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string html;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheLong_description {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string html;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheLog {
        public System.DateTime date;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateSpecified;

        public string type;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public cacheLogFinder finder;

        [System.Xml.Serialization.XmlElementAttribute(IsNullable = true)]
        public cacheLogText text;

        public cacheLogLog_wpt log_wpt;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheLogFinder {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheLogText {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string encoded;

        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheLogLog_wpt {
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lat;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool latSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lon;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lonSpecified;
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true, Namespace = "http://www.groundspeak.com/cache/1/1")]
    public partial class cacheTravelbug {
        public string name;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id;

        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string guid;

        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @ref;
    }
}
