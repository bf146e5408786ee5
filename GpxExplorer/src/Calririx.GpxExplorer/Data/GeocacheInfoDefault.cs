/*
 * Keeps every geocache property in a private field with no conversion or validation. Every
 * assignment raises PropertyChanged with the property's name, even when the value is unchanged.
 */
using System;
namespace Calririx.GpxExplorer.Data
{
	public class GeocacheInfoDefault : GeocacheInfo
	{
		private string id;
		private string name;
		private float terrain;
		private float difficulty;
		private string htmlShort;
		private string htmlBody;
		private GeocacheType? type;
		/// <summary>
		/// Size and Type start as null until assigned, while the strings start null and the ratings
		/// start at 0.
		/// </summary>
		private GeocacheSize? size;
		private string hint;
		private string author;
		public override string ID
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
				// The string passed must match the property name exactly, or listeners keyed on
				// that name are not notified; the same holds for each setter below.
				base.OnPropertyChanged("ID");
			}
		}
		public override string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
				base.OnPropertyChanged("Name");
			}
		}
		/// <summary>
		/// Any float is accepted; no rating range is enforced here.
		/// </summary>
		public override float Terrain
		{
			get
			{
				return this.terrain;
			}
			set
			{
				this.terrain = value;
				base.OnPropertyChanged("Terrain");
			}
		}
		public override float Difficulty
		{
			get
			{
				return this.difficulty;
			}
			set
			{
				this.difficulty = value;
				base.OnPropertyChanged("Difficulty");
			}
		}
		public override string HtmlShort
		{
			get
			{
				return this.htmlShort;
			}
			set
			{
				this.htmlShort = value;
				base.OnPropertyChanged("HtmlShort");
			}
		}
		public override string HtmlBody
		{
			get
			{
				return this.htmlBody;
			}
			set
			{
				this.htmlBody = value;
				base.OnPropertyChanged("HtmlBody");
			}
		}
		public override GeocacheType? Type
		{
			get
			{
				return this.type;
			}
			set
			{
				this.type = value;
				base.OnPropertyChanged("Type");
			}
		}
		public override GeocacheSize? Size
		{
			get
			{
				return this.size;
			}
			set
			{
				this.size = value;
				base.OnPropertyChanged("Size");
			}
		}
		public override string Hint
		{
			get
			{
				return this.hint;
			}
			set
			{
				this.hint = value;
				base.OnPropertyChanged("Hint");
			}
		}
		public override string Author
		{
			get
			{
				return this.author;
			}
			set
			{
				this.author = value;
				base.OnPropertyChanged("Author");
			}
		}
	}
}
