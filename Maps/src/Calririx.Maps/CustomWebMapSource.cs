/*
 * Wraps a user-defined tile URL configuration, stored as XML settings, around an inner map source
 * built from it. Every configuration setter stores its value, clears mapSource and calls
 * CreateSource. CreateSource validates the whole configuration and either builds an OsmMapSource
 * or marks the source invalid. The overrides delegate to mapSource only while IsInvalid is false.
 * PropertyChanged reports the edited property and, after a successful rebuild, the derived ones;
 * Changed fires on each successful rebuild.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using System.Windows;
using Calririx.Maps.Sources;

namespace Calririx.Maps
{
    /// <summary>
    /// Reprezentuje uživatelsky definovaný webový zdroj map.
    /// </summary>
    [System.Configuration.SettingsSerializeAs(System.Configuration.SettingsSerializeAs.Xml)]
    public class CustomWebMapSource : WebMapSource,INotifyPropertyChanged
    {
        /// <summary>
        /// Vnitřní zdroj vytvořený podle nastavení.
        /// </summary>
        WebMapSource mapSource;
        string sourceName;
        /// <summary>
        /// Starts true, so the instance reports itself invalid until the setters have supplied a
        /// configuration that passes Validate.
        /// </summary>
        bool isInvalid=true;
        /// <summary>
        /// Defaults to a fresh GUID string, so a new instance passes the unique-name check even if
        /// UniqueNameSerializable is never assigned.
        /// </summary>
        string uniqueName=Guid.NewGuid().ToString();
        CustomWebMapType type;
        int maxZoom;
        Size tileSize;
        string urlPattern;

        [XmlIgnore()]
        public bool IsInvalid { get { return isInvalid; } private set { isInvalid = value; OnPropertyChanged("IsInvalid"); } }

        /// <summary>
        /// Název zdroje tak pod kterým zdroj vystupuje.
        /// </summary>
        public string SourceNameSerializable
        {
            get { return this.sourceName; }
            // Each setter keeps the same order: store, null mapSource, rebuild, notify. Without
            // nulling first, CreateSource would return early and keep the source built from the
            // old settings. During XML deserialization properties arrive one at a time, so the
            // source becomes valid only once every required value is present.
            set { sourceName = value; mapSource = null; CreateSource(); OnPropertyChanged("SourceNameSerializable"); }
        }

        /// <summary>
        /// Unikátní identifikace zdroje.
        /// </summary>
        public string UniqueNameSerializable
        {
            get { return this.uniqueName; }
            set { uniqueName = value; mapSource = null; CreateSource(); OnPropertyChanged("UniqueNameSerializable"); }
        }

        /// <summary>
        /// Určuje typ zdroje.
        /// </summary>
        public CustomWebMapType Type
        {
            get { return type; }
            set { type = value; mapSource = null; CreateSource(); OnPropertyChanged("Type"); }
        }

        /// <summary>
        /// Maximální přiblížení dostupné pro zdroj.
        /// </summary>
        public int MaxZoom
        {
            get { return maxZoom; }
            set { maxZoom = value; mapSource = null; CreateSource(); OnPropertyChanged("MaxZoom"); }
        }


        /// <summary>
        /// Vzor pro URL. Musí obsahovat textové zástupné části (placeholders) {x}, {y} and {z} značíci číslo zpracovávané dlaždice.
        /// Tyto zástupné části budou zaměněny za číslo příslušející zpracovávané dlaždici.
        /// </summary>
        public string UrlPattern
        {
            get { return urlPattern; }
            set { 
                urlPattern = CorrectPattern(value); 
                mapSource = null; 
                CreateSource(); 
                OnPropertyChanged("UrlPattern"); }
        }

        string CorrectPattern(string value)
        {
            // Lowercases x, y, z or zoom, in any letter case, only when enclosed by braces,
            // brackets or slashes, plus URL-encoded %7B..%7D forms. It must run first because the
            // literal replacements below and the check in Validate are case-sensitive.
            value = Regex.Replace(value, @"(?<=[{\[/])(x|y|z|zoom)(?=[}\]/])|%7b[xyz]%7d", m => m.Value.ToLower(), RegexOptions.IgnoreCase);
            value = value.Replace("${", "{");
            value = value.Replace("/x/", "/{x}/");
            value = value.Replace("/y/", "/{y}/");
            value = value.Replace("/z/", "/{z}/");
            value = value.Replace("[", "{");
            value = value.Replace("]", "}");
            // Runs after the bracket replacements, so "[zoom]" has already become "{zoom}" and is
            // caught by the next line.
            value = value.Replace("/zoom/", "/{z}/");
            value = value.Replace("{zoom}", "{z}");
            value = value.Replace("$%7bz%7d", "{z}");
            value = value.Replace("$%7bx%7d", "{x}");
            value = value.Replace("$%7by%7d", "{y}");
            return value;
        }

        /// <summary>
        /// Velikost dlaždice v pixelech.
        /// </summary>
        public Size TileDIPSizeSerializable
        {
            get { return tileSize; }
            set { tileSize = value; mapSource = null; CreateSource(); OnPropertyChanged("TileDIPSizeSerializable"); }
        }


        [XmlIgnore()]
        public override IMapProjection Projection
        {
            get
            {
                // While the configuration fails validation, mapSource is null. This override and
                // the others below then return neutral values instead of delegating: an empty
                // projection, no zoom levels, the input point unchanged, a null URL and no
                // available tiles.
                if (IsInvalid)
                    return new EmptyProjection();
                return mapSource.Projection;

            }
        }

        [XmlIgnore()]
        public override IEnumerable<ZoomLevel> ZoomLevels
        {
            get
            {
                if (IsInvalid)
                    return Enumerable.Empty<ZoomLevel>();

                return mapSource.ZoomLevels;
            }
        }

        [XmlIgnore()]
        public override Size TileDIPSize
        {
            get
            {
                // Returns the stored size regardless of validity; tileSize is neither passed to
                // the inner source nor checked by Validate.
                return TileDIPSizeSerializable;
            }
        }

        [XmlIgnore()]
        public override string SourceName
        {
            get { return this.sourceName; }
        }


        [XmlIgnore()]
        public override string UniqueName
        {
            get
            {
                return uniqueName;
            }
        }

        public override System.Windows.Point GetTileCoordinates(System.Windows.Point internalPoint, int zoomLevel)
        {
            if (IsInvalid)
                return internalPoint;
            return mapSource.GetTileCoordinates(internalPoint, zoomLevel);
        }

        public override Uri GetTileUrl(TileId tile)
        {
            if (IsInvalid)
                return null;
            return mapSource.GetTileUrl(tile);
        }

        public override bool IsTileAvailable(TileId tile)
        {
            if (IsInvalid)
                return false;
            return mapSource.IsTileAvailable(tile);
        }

        void CreateSource()
        {
            // A non-null mapSource means the current settings are already built, which is why the
            // setters clear it first.
            if (mapSource != null)
                return;
            bool isValid=Validate();
            if (!isValid)
            {
                // mapSource stays null, and neither the derived-property notifications nor Changed
                // are raised when the source becomes invalid.
                IsInvalid = true;
                return;
            }
            switch (Type)
            {
                case CustomWebMapType.MercatorOSM:
                    mapSource = new OsmMapSource(sourceName, uniqueName,maxZoom,urlPattern);
                    break;
                default:
                    // Reached only for a defined enum value without a case here, since Validate
                    // already rejects undefined values.
                    throw new Exception("Unknown map Type (CustomWebMapSource.Type)");
            }
            IsInvalid = false;
            OnPropertyChanged("SourceName");
            OnPropertyChanged("UniqueName");
            OnPropertyChanged("TileDIPSize");
            OnPropertyChanged("ZoomLevels");
            OnPropertyChanged("Projection");
            if (Changed != null)
                Changed(this, EventArgs.Empty);
        }


        bool Validate()
        {
            return
                !String.IsNullOrEmpty(sourceName)
                && !String.IsNullOrEmpty(uniqueName)
                && maxZoom >= 0
                && !String.IsNullOrEmpty(urlPattern)
                && Enum.IsDefined(typeof(CustomWebMapType), Type)
                && urlPattern.Contains("{x}") && urlPattern.Contains("{y}") && urlPattern.Contains("{z}");
        }

        public event EventHandler Changed;
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
