/*
 * Models a route as an abstract, change-notifying base that owns the ordered point collection and
 * leaves the descriptive properties to subclasses. RouteDefault keeps those properties in private
 * fields.
 */
using System;
using System.ComponentModel;
using System.Windows.Media;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Data
{
    public class RouteDefault : Route
    {
        private string comment;
        private string description;
        private string name;
        private Link link;
        private Color? color;

        public override string Name
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("Name");
            }
        }
        public override string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged("Comment");
            }
        }
        public override Link Link
        {
            get { return link; }
            set
            {
                link = value;
                OnPropertyChanged("Link");
            }
        }
        public override string Description
        {
            get { return description; }
            set
            {
                description = value;
                OnPropertyChanged("Description");
            }
        }
        public override Color? Color
        {
            get { return color; }
            set
            {
                color = value;
                OnPropertyChanged("Color");
            }
        }
        
    }
    public abstract class Route : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts empty, so Points is non-null unless a caller assigns null.
        /// </summary>
        private ObservableCollectionEx<RoutePoint> points = new ObservableCollectionEx<RoutePoint>();
        
        public abstract string Name { get; set; }
        public abstract string Comment { get; set; }
        public abstract Link Link { get; set; }
        public abstract string Description { get; set; }
        public abstract Color? Color { get; set; }
        public ObservableCollectionEx<RoutePoint> Points
        {
            get { return points; }
            set
            {
                // Listeners attached to the old collection's own events keep watching the old
                // collection.
                points = value;
                OnPropertyChanged("Points");
            }
        }
        /// <summary>
        /// Builds a T with its parameterless constructor (Activator throws if there is none) and
        /// copies the five descriptive properties. The same Link object is passed on, while the
        /// points are cloned.
        /// </summary>
        public T ConvertTo<T>() where T : Route
        {
            Route instance = Activator.CreateInstance(typeof(T)) as Route;
            instance.Name = Name;
            instance.Comment = Comment;
            instance.Link = Link;
            instance.Description = Description;
            instance.Color = Color;
            CloneItems(instance);
            return instance as T;
        }
        private void CloneItems(Route instance)
        {
            // Because the copy gets a fresh collection of cloned points, adding, removing or
            // reordering its points leaves this route's collection untouched.
            instance.Points = new ObservableCollectionEx<RoutePoint>();
            foreach (var item in Points)
            {
                instance.Points.Add((RoutePoint)item.Clone());
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
