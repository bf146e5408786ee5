/*
 * Presents a serialized GPX route as a Route. Name, comment, description, link and colour read and
 * write the backing rteType directly and raise PropertyChanged after each set. Points are copied
 * into Points once at construction. They go back into rtept only when GetUnderlayingObject runs,
 * so edits to Points reach the serialized data only then.
 */
using System.Linq;
using Calririx.GpxExplorer.Data.GPX.SerializationClasses;
using System.Windows.Media;
using System;
namespace Calririx.GpxExplorer.Data.GPX
{
	public class GpxRoute : Route, IGpxObject
	{
		/// <summary>
		/// Backing serialized route; every property except the points and the cached colour lives
		/// here.
		/// </summary>
		private rteType data;
		/// <summary>
		/// The exact colour last set. The extension can only hold the nearest palette colour, so
		/// the getter prefers this value to avoid snapping.
		/// </summary>
		private Color? color;
		public GpxRoute(rteType data)
		{
			this.data = data;
			foreach (wptType current in data.rtept)
			{
				base.Points.Add(new GpxRoutePoint(current));
			}
		}
		/// <summary>
		/// A new route starts from an empty rteType.
		/// </summary>
		public GpxRoute()
			: this(new rteType())
		{
		}
		public object GetUnderlayingObject()
		{
			// Rebuilds rtept from scratch. Points of another type are first converted with
			// ConvertTo.
			this.data.rtept.Clear();
			foreach (RoutePoint point in base.Points)
			{
				GpxRoutePoint gpxPoint = (point is GpxRoutePoint) ? point as GpxRoutePoint : point.ConvertTo<GpxRoutePoint>();
				this.data.rtept.Add((wptType)gpxPoint.GetUnderlayingObject());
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
				// Only the first link element is exposed. It is null when the list is missing or
				// empty.
				if (this.data.link == null || this.data.link.Count == 0)
				{
					return null;
				}
				return new Link(this.data.link.First<linkType>().text, this.data.link.First<linkType>().href);
			}
			set
			{
				// Null drops the whole list, including any further links.
				if (value == null)
				{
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
						// Only the first link is replaced; later ones are kept.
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
				if (this.data.extensions == null || this.data.extensions.routeExtension == null)
				{
					return null;
				}
				// An unset flag means no colour, even if DisplayColor holds a value.
				if (!this.data.extensions.routeExtension.DisplayColorSpecified)
				{
					return null;
				}
				return new Color?(Converter.DisplayColorToColor(this.data.extensions.routeExtension.DisplayColor));
			}
			set
			{
				this.color = value;
				// The extension objects are created on demand. The stored value is the nearest
				// palette entry, reached by name through ColorToString and Enum.Parse.
				if (value.HasValue)
				{
					if (this.data.extensions == null)
					{
						this.data.extensions = new routeExtensionsType();
					}
					if (this.data.extensions.routeExtension == null)
					{
						this.data.extensions.routeExtension = new RouteExtension_t();
					}
					this.data.extensions.routeExtension.DisplayColorSpecified = true;
					this.data.extensions.routeExtension.DisplayColor = (DisplayColor_t)Enum.Parse(typeof(DisplayColor_t), Converter.ColorToString(value.Value));
				}
				else
				{
					// Clearing only unsets the flag; the extension objects stay. The getter then
					// returns null, because the cache was set to null too.
					if (this.data.extensions != null && this.data.extensions.routeExtension != null)
					{
						this.data.extensions.routeExtension.DisplayColorSpecified = false;
					}
				}
				base.OnPropertyChanged("Color");
			}
		}
	}
}
