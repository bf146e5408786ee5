/*
 * Presents a view's two independent zoom factors to data binding as one shared zoom plus per-axis
 * ratios, and offers commands that step those factors. Each command calls SetZoom on the view, and
 * every ViewChanged event from the view recomputes Zoom, ZoomX and ZoomY. Each of these three
 * setters raises PropertyChanged. Until the view first raises ViewChanged, all three properties
 * stay 0.
 */
using System;
using System.ComponentModel;
using System.Windows.Media.Media3D;
using Calririx.CoordinateSystem2D;
using Calririx.Common;

namespace Calririx.GpxExplorer.Workspace
{
    public class ViewManager : INotifyPropertyChanged
    {
        private ViewInfoBase view;
        private double zoomX;
        private double zoomY;
        private double zoom;
        private GenericCommand zoomInX;
        private GenericCommand zoomInY;
        private GenericCommand zoomOutX;
        private GenericCommand zoomOutY;
        private GenericCommand zoomIn;
        private GenericCommand zoomOut;

        public ViewManager(ViewInfoBase view)
        {
            this.view = view;
            // Subscribing here is the only place the derived zoom values get updated, so changes
            // to the view made by any caller are reflected.
            view.ViewChanged += view_ViewChanged;

            CreateCommands();
        }

        void view_ViewChanged(object sender, EventArgs e)
        {
            // The smaller factor becomes Zoom, and its axis gets ratio 1. For example, ZoomX 4 and
            // ZoomY 2 give Zoom 2, ZoomY 1 and ZoomX 2. Equal factors take the else branch, giving
            // both ratios 1.
            if (view.ZoomX > view.ZoomY)
            {
                Zoom = view.ZoomY;
                ZoomY = 1;
                ZoomX = view.ZoomX / view.ZoomY;
            }
            else
            {
                Zoom = view.ZoomX;
                ZoomX = 1;
                ZoomY = view.ZoomY / view.ZoomX;
            }
        }

        public double ZoomX
        {
            get { return zoomX; }
            private set { zoomX = value; OnPropertyChanged("ZoomX"); }
        }

        public double ZoomY
        {
            get { return zoomY; }
            private set { zoomY = value; OnPropertyChanged("ZoomY"); }
        }

        public double Zoom
        {
            get { return zoom; }
            private set { zoom = value; OnPropertyChanged("Zoom"); }
        }

        private void CreateCommands()
        {
            // The 1.25 and 0.8 factors are reciprocals, so zooming in and then out restores the
            // previous factor, apart from floating-point rounding.
            zoomInX = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX * 1.25, view.ZoomY);
            });

            zoomInY = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX, view.ZoomY * 1.25);
            });

            zoomOutX = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX * 0.8, view.ZoomY);
            });

            zoomOutY = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX, view.ZoomY * 0.8);
            });

            // Scaling both axes by the same factor keeps their ratio, so only Zoom changes after
            // ViewChanged.
            zoomIn = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX * 1.25, view.ZoomY * 1.25);
            });

            zoomOut = new GenericCommand((a) =>
            {
                view.SetZoom(view.ZoomX * 0.8, view.ZoomY * 0.8);
            });
        }

        public GenericCommand ZoomInXCommand { get { return zoomInX; } }
        public GenericCommand ZoomInYCommand { get { return zoomInY; } }
        public GenericCommand ZoomOutXCommand { get { return zoomOutX; } }
        public GenericCommand ZoomOutYCommand { get { return zoomOutY; } }
        public GenericCommand ZoomInCommand { get { return zoomIn; } }
        public GenericCommand ZoomOutCommand { get { return zoomOut; } }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
