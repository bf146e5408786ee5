/*
 * Exposes a GPX waypoint record (wptType) through the application's Waypoint model. Every property
 * except Geocache reads and writes the record's fields directly and raises a change notification
 * after each set. Geocache details live in a separate field and are copied into the record's
 * extensions only when GetUnderlayingObject runs, so that call must come before the record is
 * serialized.
 */
using System;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.Common;

namespace Calririx.GpxExplorer.Data.GPX
{
    public class GpxWaypoint : Waypoint, IGpxObject
    {
        /// <summary>
        /// Backing record for every property except Geocache; setters change it in place.
        /// </summary>
        private wptType data;
        /// <summary>
        /// Can hold any GeocacheInfo subtype; it is copied into the record only in
        /// GetUnderlayingObject.
        /// </summary>
        private GeocacheInfo geocache;
        
        public GpxWaypoint(wptType data)
        {
            this.data = data;
            // A record with no extensions block, or no geocache element, leaves geocache null.
            if (data.extensions != null && data.extensions.geocache != null)
            {
                geocache = new GpxGeocache(data.extensions.geocache);
            }
        }
        /// <summary>
        /// Starts from an empty record, so time and elevation read as unset and Link reads as null.
        /// </summary>
        public GpxWaypoint() : this(new wptType())
        { }

        /// <summary>
        /// A GpxGeocache supplies its own record, and any other GeocacheInfo is first converted
        /// with ConvertTo&lt;GpxGeocache&gt;. A null geocache clears the element but keeps an
        /// existing extensions block.
        /// </summary>
        public object GetUnderlayingObject()
        {
            if (geocache != null)
            {
                if (data.extensions == null)
                {
                    // Created on demand so a geocache can be attached to a waypoint that was
                    // loaded without extensions.
                    data.extensions = new waypointExtensionsType();
                }
                if (geocache is GpxGeocache)
                {
                    data.extensions.geocache = (cache)(geocache as GpxGeocache).GetUnderlayingObject();
                }
                else
                {
                    data.extensions.geocache = (cache)geocache.ConvertTo<GpxGeocache>().GetUnderlayingObject();
                }
            }
            else if (data.extensions != null)
            {
                data.extensions.geocache = null;
            }
            return data;
        }
        public override GpsCoordinates Position
        {
            get { return new GpsCoordinates((double)data.lat, (double)data.lon); }
            set
            {
                data.lat = (decimal)value.LatTotalDegree;
                data.lon = (decimal)value.LonTotalDegree;
                OnPropertyChanged("Position");
            }
        }
        public override string Name
        {
            get { return data.name; }
            set
            {
                data.name = value;
                OnPropertyChanged("Name");
            }
        }
        public override string Comment
        {
            get { return data.cmt; }
            set
            {
                data.cmt = value;
                OnPropertyChanged("Comment");
            }
        }
        public override DateTime? Time
        {
            // The record holds UTC. Reads convert to local time and writes convert back, so 14:00
            // local at UTC+2 is stored as 12:00. The Specified flag decides whether a value exists
            // at all.
            get { return data.timeSpecified ? data.time.ToLocalTime() : (DateTime?)null; }
            set
            {
                if (value.HasValue)
                {
                    data.time = value.Value.ToUniversalTime();
                    data.timeSpecified = true;
                }
                else
                {
                    data.time = new DateTime().ToUniversalTime();
                    // With the flag cleared, the field's value no longer matters and the getter
                    // returns null.
                    data.timeSpecified = false;
                }
                OnPropertyChanged("Time");
            }
        }
        public override Distance? Elevation
        {
            get { return data.eleSpecified ? (Distance)(double)data.ele : (Distance?)null; }
            set
            {
                if (value.HasValue)
                {
                    data.ele = (decimal)(double)value.Value;
                    data.eleSpecified = true;
                }
                else
                {
                    data.ele = 0;
                    data.eleSpecified = false;
                }
                OnPropertyChanged("Elevation");
            }
        }
        public override Link Link
        {
            // Only the first link of the record is exposed. The setter replaces that link and
            // leaves any further links alone.
            get { return data.link != null && data.link.Count > 0 ? new Link(data.link[0].text, data.link[0].href) : null; }
            set
            {
                if (value == null)
                {
                    // Null removes the whole list, including links after the first.
                    data.link = null;
                    OnPropertyChanged("Link");
                    return;
                }
                linkType newLink = new linkType();
                newLink.href = value.Url;
                newLink.text = value.Text;
                if (data.link == null)
                {
                    data.link = new System.Collections.Generic.List<linkType>();
                }
                if (data.link.Count == 0)
                {
                    data.link.Add(newLink);
                }
                else
                {
                    data.link[0] = newLink;
                }
                OnPropertyChanged("Link");
            }
        }
        public override string Description
        {
            get { return data.desc; }
            set
            {
                data.desc = value;
                OnPropertyChanged("Description");
            }
        }
        public override GeocacheInfo Geocache
        {
            get { return geocache; }
            set
            {
                geocache = value;
                OnPropertyChanged("Geocache");
            }
        }
        public override WaypointSymbol? Symbol
        {
            // A null or empty symbol string reads as no symbol.
            get { return String.IsNullOrEmpty(data.sym) ? (WaypointSymbol?)null : Converter.StringToSymbol(data.sym); }
            set
            {
                if (value.HasValue)
                {
                    data.sym = Converter.SymbolToString(value.Value);
                }
                else
                {
                    data.sym = null;
                }
                OnPropertyChanged("Symbol");
            }
        }
    }
}
