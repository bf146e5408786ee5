namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses
{
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="http://www.groundspeak.com/cache/1/0", IsNullable=false)]
    public partial class cache1_0 : XmlClassWrapper<cache> {
        
        public cache1_0() : base(new cache()) {
        }
        
        public cache1_0(cache data) : base(data) {
        }
        
        private void CreateCacheAttributes() {
            if (this.data.attributes == null) {
                this.data.attributes = new System.Collections.Generic.List<cacheAttribute>();
            }
        }
        
        private void CreateTravelBugs() {
            if (this.data.travelbugs == null) {
                this.data.travelbugs = new System.Collections.Generic.List<cacheTravelbug>();
            }
        }
        
        private void CreateLogs() {
            if (this.data.logs == null) {
                this.data.logs = new System.Collections.Generic.List<cacheLog>();
            }
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.data.name;
            }
            set {
                this.data.name = value;
            }
        }
        
        /// <remarks/>
        public string placed_by {
            get {
                return this.data.placed_by;
            }
            set {
                this.data.placed_by = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("owner", IsNullable=true)]
        public cacheOwner1_0 owner {
            get {
                if (this.data.owner == null) {
                    return null;
                }
                return new cacheOwner1_0(this.data.owner);
            }
            set {
                this.data.owner = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        public string type {
            get {
                return this.data.type;
            }
            set {
                this.data.type = value;
            }
        }
        
        /// <remarks/>
        public string container {
            get {
                return this.data.container;
            }
            set {
                this.data.container = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("attribute", typeof(cacheAttributesAttribute1_0))]
        public CollectionWrapper<cacheAttributesAttribute1_0, cacheAttribute> attributes {
            get {
                this.CreateCacheAttributes();
                return new CollectionWrapper<cacheAttributesAttribute1_0, cacheAttribute>(this.data.attributes);
            }
            set {
                this.CreateCacheAttributes();
                this.data.attributes = value.Data;
            }
        }
        
        /// <remarks/>
        public double difficulty {
            get {
                return this.data.difficulty;
            }
            set {
                this.data.difficulty = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool difficultySpecified {
            get {
                return this.data.difficultySpecified;
            }
            set {
                this.data.difficultySpecified = value;
            }
        }
        
        /// <remarks/>
        public double terrain {
            get {
                return this.data.terrain;
            }
            set {
                this.data.terrain = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool terrainSpecified {
            get {
                return this.data.terrainSpecified;
            }
            set {
                this.data.terrainSpecified = value;
            }
        }
        
        /// <remarks/>
        public string country {
            get {
                return this.data.country;
            }
            set {
                this.data.country = value;
            }
        }
        
        /// <remarks/>
        public string state {
            get {
                return this.data.state;
            }
            set {
                this.data.state = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("short_description", IsNullable=true)]
        public cacheShort_description1_0 short_description {
            get {
                if (this.data.short_description == null) {
                    return null;
                }
                return new cacheShort_description1_0(this.data.short_description);
            }
            set {
                this.data.short_description = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("long_description", IsNullable=true)]
        public cacheLong_description1_0 long_description {
            get {
                if (this.data.long_description == null) {
                    return null;
                }
                return new cacheLong_description1_0(this.data.long_description);
            }
            set {
                this.data.long_description = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        public string encoded_hints {
            get {
                return this.data.encoded_hints;
            }
            set {
                this.data.encoded_hints = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("log", typeof(cacheLogsLog1_0), IsNullable=false)]
        public CollectionWrapper<cacheLogsLog1_0, cacheLog> logs {
            get {
                this.CreateLogs();
                return new CollectionWrapper<cacheLogsLog1_0, cacheLog>(this.data.logs);
            }
            set {
                this.data.logs = value.Data;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlArrayItemAttribute("travelbug", typeof(cacheTravelbugsTravelbug1_0), IsNullable=false)]
        public CollectionWrapper<cacheTravelbugsTravelbug1_0, cacheTravelbug> travelbugs {
            get {
                this.CreateTravelBugs();
                return new CollectionWrapper<cacheTravelbugsTravelbug1_0, cacheTravelbug>(this.data.travelbugs);
            }
            set {
                this.data.travelbugs = value.Data;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string available {
            get {
                return this.data.available;
            }
            set {
                this.data.available = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string archived {
            get {
                return this.data.archived;
            }
            set {
                this.data.archived = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheOwner1_0 : XmlClassWrapper<cacheOwner> {
        
        public cacheOwner1_0() : base(new cacheOwner()) {
        }
        
        public cacheOwner1_0(cacheOwner data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }

        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheAttributesAttribute1_0 : XmlClassWrapper<cacheAttribute> {
        
        public cacheAttributesAttribute1_0() : base(new cacheAttribute()) {
        }
        
        public cacheAttributesAttribute1_0(cacheAttribute data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheShort_description1_0 : XmlClassWrapper<cacheShort_description> {
        
        public cacheShort_description1_0() : base(new cacheShort_description()) {
        }
        
        public cacheShort_description1_0(cacheShort_description data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string html {
            get {
                return this.data.html;
            }
            set {
                this.data.html = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheLong_description1_0 : XmlClassWrapper<cacheLong_description> {
        
        public cacheLong_description1_0() : base(new cacheLong_description()) {
        }
        
        public cacheLong_description1_0(cacheLong_description data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string html {
            get {
                return this.data.html;
            }
            set {
                this.data.html = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheLogsLog1_0 : XmlClassWrapper<cacheLog> {
        
        public cacheLogsLog1_0() : base(new cacheLog()) {
        }
        
        public cacheLogsLog1_0(cacheLog data) : base(data) {
        }
        
        /// <remarks/>
        public System.DateTime date {
            get {
                return this.data.date;
            }
            set {
                this.data.date = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool dateSpecified {
            get {
                return this.data.dateSpecified;
            }
            set {
                this.data.dateSpecified = value;
            }
        }
        
        /// <remarks/>
        public string type {
            get {
                return this.data.type;
            }
            set {
                this.data.type = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("finder", IsNullable=true)]
        public cacheLogsLogFinder1_0 finder {
            get {
                if (this.data.finder == null) {
                    return null;
                }
                return new cacheLogsLogFinder1_0(this.data.finder);
            }
            set {
                this.data.finder = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("text", IsNullable=true)]
        public cacheLogsLogText1_0 text {
            get {
                if (this.data.text == null) {
                    return null;
                }
                return new cacheLogsLogText1_0(this.data.text);
            }
            set {
                this.data.text = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("log_wpt")]
        public cacheLogsLogLog_wpt1_0 log_wpt {
            get {
                if (this.data.log_wpt == null) {
                    return null;
                }
                return new cacheLogsLogLog_wpt1_0(this.data.log_wpt);
            }
            set {
                this.data.log_wpt = value == null ? null : value.WrappedData;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheLogsLogFinder1_0 : XmlClassWrapper<cacheLogFinder> {
        
        public cacheLogsLogFinder1_0() : base(new cacheLogFinder()) {
        }
        
        public cacheLogsLogFinder1_0(cacheLogFinder data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheLogsLogText1_0 : XmlClassWrapper<cacheLogText> {
        
        public cacheLogsLogText1_0() : base(new cacheLogText()) {
        }
        
        public cacheLogsLogText1_0(cacheLogText data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string encoded {
            get {
                return this.data.encoded;
            }
            set {
                this.data.encoded = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlTextAttribute()]
        public string Value {
            get {
                return this.data.Value;
            }
            set {
                this.data.Value = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheLogsLogLog_wpt1_0 : XmlClassWrapper<cacheLogLog_wpt> {
        
        public cacheLogsLogLog_wpt1_0() : base(new cacheLogLog_wpt()) {
        }
        
        public cacheLogsLogLog_wpt1_0(cacheLogLog_wpt data) : base(data) {
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lat {
            get {
                return this.data.lat;
            }
            set {
                this.data.lat = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool latSpecified {
            get {
                return this.data.latSpecified;
            }
            set {
                this.data.latSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public decimal lon {
            get {
                return this.data.lon;
            }
            set {
                this.data.lon = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool lonSpecified {
            get {
                return this.data.lonSpecified;
            }
            set {
                this.data.lonSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, Namespace="http://www.groundspeak.com/cache/1/0")]
    public partial class cacheTravelbugsTravelbug1_0 : XmlClassWrapper<cacheTravelbug> {
        
        public cacheTravelbugsTravelbug1_0() : base(new cacheTravelbug()) {
        }
        
        public cacheTravelbugsTravelbug1_0(cacheTravelbug data) : base(data) {
        }
        
        /// <remarks/>
        public string name {
            get {
                return this.data.name;
            }
            set {
                this.data.name = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public long id {
            get {
                return this.data.id;
            }
            set {
                this.data.id = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool idSpecified {
            get {
                return this.data.idSpecified;
            }
            set {
                this.data.idSpecified = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public string @ref {
            get {
                return this.data.@ref;
            }
            set {
                this.data.@ref = value;
            }
        }
    }
}
