namespace Calririx.GpxExplorer.Data.GPX.SerializationClasses {
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
    public enum DisplayColor_t {
        
        /// <remarks/>
        Black,
        
        /// <remarks/>
        DarkRed,
        
        /// <remarks/>
        DarkGreen,
        
        /// <remarks/>
        DarkYellow,
        
        /// <remarks/>
        DarkBlue,
        
        /// <remarks/>
        DarkMagenta,
        
        /// <remarks/>
        DarkCyan,
        
        /// <remarks/>
        LightGray,
        
        /// <remarks/>
        DarkGray,
        
        /// <remarks/>
        Red,
        
        /// <remarks/>
        Green,
        
        /// <remarks/>
        Yellow,
        
        /// <remarks/>
        Blue,
        
        /// <remarks/>
        Magenta,
        
        /// <remarks/>
        Cyan,
        
        /// <remarks/>
        White,
        
        /// <remarks/>
        Transparent,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v3")]
    public enum DisplayMode_t {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v1")]
    public enum DisplayMode_t_v1 {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.garmin.com/xmlschemas/GpxExtensions/v2")]
    public enum DisplayMode_t_v2 {
        
        /// <remarks/>
        SymbolOnly,
        
        /// <remarks/>
        SymbolAndName,
        
        /// <remarks/>
        SymbolAndDescription,
    }
    
    /// <summary>
    /// GarminExtensionVersions
    /// </summary>
    public enum GarminExtensionVersions {
        
        v1 = 1,
        
        v2 = 2,
        
        v3 = 4,
    }
    
    /// <summary>
    /// GpxVersion
    /// </summary>
    public enum GpxVersion {
        
        v1_0 = 1,
        
        v1_1 = 2,
    }
    
    /// <summary>
    /// GroundspeakExtensionVersions
    /// </summary>
    public enum GroundspeakExtensionVersions {
        
        v1_0 = 1,
        
        v1_1 = 2,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/1")]
    public enum fixType {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2d")]
        Item2d,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3d")]
        Item3d,
        
        /// <remarks/>
        dgps,
        
        /// <remarks/>
        pps,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://www.topografix.com/GPX/1/0")]
    public enum fixType1_0 {
        
        /// <remarks/>
        none,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("2d")]
        _2d,
        
        /// <remarks/>
        [System.Xml.Serialization.XmlEnumAttribute("3d")]
        _3d,
        
        /// <remarks/>
        dgps,
        
        /// <remarks/>
        pps,
    }
}
