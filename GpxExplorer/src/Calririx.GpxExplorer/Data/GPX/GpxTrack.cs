/*
 * Wraps a deserialized GPX track object so the rest of the program can edit it through the Track
 * properties, and hands it back for serialization. The constructor builds one GpxTrackSegment
 * wrapper for each stored segment. The text, link and color setters write straight into the
 * wrapped object and raise PropertyChanged. Segment edits live only in the Segments collection
 * until GetUnderlayingObject copies them back, so it has to run before the object is saved.
 */
using System.Linq;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using Calririx.MVVM;
using System.Windows.Media;
using System;
namespace Calririx.GpxExplorer.Data.GPX
{
	public class GpxTrack : Track, IGpxObject
	{
		private trkType data;
		/// <summary>
		/// Last color assigned through the setter; while it holds a value, the getter returns it
		/// ahead of the stored extension value.
		/// </summary>
		private Color? color;
		public GpxTrack(trkType data)
		{
			this.data = data;
			base.Segments = new ObservableCollectionEx<TrackSegment>();
			foreach (trksegType current in data.trkseg)
			{
				base.Segments.Add(new GpxTrackSegment(current));
			}
		}
		public GpxTrack()
			: this(new trkType())
		{
		}
		public object GetUnderlayingObject()
		{
			// The list is rebuilt from scratch so that added, removed or reordered segments are
			// reflected. Segments of another TrackSegment type are first converted to
			// GpxTrackSegment.
			this.data.trkseg.Clear();
			foreach (trksegType current in 
				from item in base.Segments
				select (item is GpxTrackSegment) ? item as GpxTrackSegment : item.ConvertTo<GpxTrackSegment>() into item
				select (trksegType)item.GetUnderlayingObject())
			{
				this.data.trkseg.Add(current);
			}
			return this.data;
		}
		public override string Name
		{
			get
			{
				return this.data.name;
			}
			set
			{
				this.data.name = value;
				base.OnPropertyChanged("Name");
			}
		}
		public override string Comment
		{
			get
			{
				return this.data.cmt;
			}
			set
			{
				this.data.cmt = value;
				base.OnPropertyChanged("Comment");
			}
		}
		public override Link Link
		{
			get
			{
				// Only the first link is exposed; a null or empty list reads as null.
				if (this.data.link == null || this.data.link.Count == 0)
				{
					return null;
				}
				return new Link(this.data.link.First<linkType>().text, this.data.link.First<linkType>().href);
			}
			set
			{
				if (value == null)
				{
					// Assigning null drops the whole list, not just the first link.
					this.data.link = null;
				}
				else
				{
					linkType linkType = new linkType();
					linkType.href = value.Url;
					linkType.text = value.Text;
					if (this.data.link == null)
					{
						this.data.link = new System.Collections.Generic.List<linkType>();
					}
					if (this.data.link.Count == 0)
					{
						this.data.link.Add(linkType);
					}
					else
					{
						// Replaces only the first entry; any further links stay as they are.
						this.data.link[0] = linkType;
					}
				}
				base.OnPropertyChanged("Link");
			}
		}
		public override string Description
		{
			get
			{
				return this.data.desc;
			}
			set
			{
				this.data.desc = value;
				base.OnPropertyChanged("Description");
			}
		}
		public override Color? Color
		{
			get
			{
				if (this.color.HasValue)
				{
					return this.color;
				}
				if (this.data.extensions == null)
				{
					return null;
				}
				if (this.data.extensions.trackExtension == null)
				{
					return null;
				}
				if (!this.data.extensions.trackExtension.DisplayColorSpecified)
				{
					return null;
				}
				return new Color?(Converter.DisplayColorToColor(this.data.extensions.trackExtension.DisplayColor));
			}
			set
			{
				this.color = value;
				if (value.HasValue)
				{
					if (this.data.extensions == null)
					{
						this.data.extensions = new trackExtensionsType();
					}
					if (this.data.extensions.trackExtension == null)
					{
						this.data.extensions.trackExtension = new TrackExtension_t();
					}
					this.data.extensions.trackExtension.DisplayColorSpecified = true;
					// The name from Converter.ColorToString must match a DisplayColor_t member
					// name, otherwise Enum.Parse throws ArgumentException.
					this.data.extensions.trackExtension.DisplayColor = (DisplayColor_t)Enum.Parse(typeof(DisplayColor_t), Converter.ColorToString(value.Value));
				}
				else
				{
					if (this.data.extensions != null && this.data.extensions.trackExtension != null)
					{
						// Clearing the Specified flag makes XmlSerializer leave DisplayColor out,
						// while the extension objects stay in place.
						this.data.extensions.trackExtension.DisplayColorSpecified = false;
					}
				}
				base.OnPropertyChanged("Color");
			}
		}
	}
}
