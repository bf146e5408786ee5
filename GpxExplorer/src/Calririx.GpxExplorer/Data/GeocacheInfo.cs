using System;
using System.ComponentModel;
using System.Threading;
using System.Xml.Serialization;
namespace Calririx.GpxExplorer.Data
{
	public abstract class GeocacheInfo : INotifyPropertyChanged
	{
		private PropertyChangedEventHandler propertyChanged;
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
		public event PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler expected;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Combine(expected, value);
					current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, updated, expected);
				}
				while (current != expected);
			}
			remove
			{
				PropertyChangedEventHandler current = this.propertyChanged;
				PropertyChangedEventHandler expected;
				do
				{
					expected = current;
					PropertyChangedEventHandler updated = (PropertyChangedEventHandler)Delegate.Remove(expected, value);
					current = Interlocked.CompareExchange<PropertyChangedEventHandler>(ref this.propertyChanged, updated, expected);
				}
				while (current != expected);
			}
		}
		protected void OnPropertyChanged(string propertyName)
		{
			if (this.propertyChanged != null)
			{
				this.propertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
	}
}
