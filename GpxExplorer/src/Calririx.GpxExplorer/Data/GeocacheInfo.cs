/*
 * Abstract geocache description that raises PropertyChanged, with ConvertTo copying its values
 * into another concrete implementation.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
namespace Calririx.GpxExplorer.Data
{
	public abstract class GeocacheInfo : INotifyPropertyChanged
	{
		public abstract string ID
		{
			get;
			set;
		}
		public abstract string Name
		{
			get;
			set;
		}
		public abstract float Terrain
		{
			get;
			set;
		}
		public abstract float Difficulty
		{
			get;
			set;
		}
		public abstract GeocacheSize? Size
		{
			get;
			set;
		}
		public abstract GeocacheType? Type
		{
			get;
			set;
		}
		public abstract string Author
		{
			get;
			set;
		}
		public abstract string Hint
		{
			get;
			set;
		}
		public abstract string HtmlShort
		{
			get;
			set;
		}
		public abstract string HtmlBody
		{
			get;
			set;
		}
		/// <summary>
		/// Creates T through its public parameterless constructor (Activator throws
		/// MissingMethodException if there is none). It then copies all ten properties through the
		/// setters, so the copy's own storage and notification rules apply.
		/// </summary>
		public T ConvertTo<T>() where T : GeocacheInfo
		{
			GeocacheInfo geocacheInfo = Activator.CreateInstance(typeof(T)) as GeocacheInfo;
			geocacheInfo.ID = this.ID;
			geocacheInfo.Name = this.Name;
			geocacheInfo.Terrain = this.Terrain;
			geocacheInfo.Difficulty = this.Difficulty;
			geocacheInfo.Size = this.Size;
			geocacheInfo.Type = this.Type;
			geocacheInfo.Author = this.Author;
			geocacheInfo.Hint = this.Hint;
			geocacheInfo.HtmlShort = this.HtmlShort;
			geocacheInfo.HtmlBody = this.HtmlBody;
			return geocacheInfo as T;
		}
		public event PropertyChangedEventHandler PropertyChanged;
		protected void OnPropertyChanged(string propertyName)
		{
			// Skips raising when nothing has subscribed, since invoking a null delegate would
			// throw.
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
