/*
 * Wraps a Route for the UI and exposes its points as RoutePointVM through a wrapper registered
 * once for the type. On construction, and after changes reaching the points, it renumbers them and
 * recomputes each leg, the running distance and the azimuths. It also answers position and time
 * searches over the points, holds selection and visibility, supplies a color with an automatic
 * fallback, and extends bounds over every point.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.Data;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.ViewModel
{
	public class RouteVM : Wrapper<Route>, ISearchablePath, IGpsData, ISelectable, IHideable
	{
		static RouteVM() {
			// The cast requires Route.Points to be an ObservableCollectionEx<RoutePoint>; the
			// Points property reads the wrapper through GetWrapper("Points").
			WrapProperty(new PropertyWrapperInfo<Route>("Points",
				r => r.Points,
				null,
				o => new CollectionWrapper<RoutePoint, RoutePointVM>((ObservableCollectionEx<RoutePoint>)o),
				false
			));
		}

		private bool isSelected;
		private bool isVisible = true;
		private Color color;

		public RouteVM(Route source)
			: base(source)
		{
			Recalculate();

			//pokud barva neni definovana, tak nastavit prednastavenou barvu
			if (!source.Color.HasValue) {
				// Only a route without its own color gets a generated one. It is held locally and
				// not written to the source, and the Color getter falls back to it.
				color = AutoColorSelector.GetNextColor();
			}

			Changed += new EventHandler<ChangedEventArgs>(RouteVM_Changed);
		}

		private void RouteVM_Changed(object sender, ChangedEventArgs e)
		{
			// Recalculates on a reset, on added or removed children, and on changes along the
			// Points/Source paths, so numbers and distances follow edits.
			if (e.Type == ChangeType.Reset
				|| e.Type == ChangeType.ChildAdded
				|| e.Type == ChangeType.ChildRemoved
				|| e.BeginsPathWith("Points", "Source")
				|| e.PathEquals("Source", "Points")) {
				Recalculate();
			}
		}

		public CollectionWrapper<RoutePoint, RoutePointVM> Points {
			get {
				return (CollectionWrapper<RoutePoint, RoutePointVM>)GetWrapper("Points");
			}
		}

		/// <summary>
		/// Očísluje body trasy a spočítá jejich vzdálenosti a azimuty.
		/// </summary>
		protected void Recalculate() {
			// Example with points A, B, C and legs of 100 m and 50 m: A gets Number 0, delta 0, no
			// azimuth and Distance 0; B gets 1, 100 and 100; C gets 2, 50 and 150.
			RoutePointVM previous = null;
			Distance distance = (Distance)0;
			for (int i = 0; i < Points.Count; i++) {
				RoutePointVM point = Points[i];
				point.Number = i;
				if (previous == null) {
					point.DistanceDelta = (Distance)0;
					point.Azimuth = null;
				} else {
					Distance delta = previous.GetPos() - point.GetPos();
					distance = distance + delta;
					point.DistanceDelta = delta;
					point.Azimuth = new Azimuth(previous.GetPos(), point.GetPos());
				}
				point.Distance = distance;
				previous = point;
			}
		}

		public IEnumerable<FindPositionResult> FindPosition(IPoint position, FindPositionArgs args) {
			var helper = new FindPositionHelper(args, new[] { Points.Cast<IPoint>() });

			return helper.GetResult(position.GetPos());
		}

		public FindTimeResult FindTime(DateTime dateTime, bool searchInGaps) {
			RoutePointVM previous = null;
			foreach (RoutePointVM point in Points) {
				// A point without a time ends the search with null; only the pairs before it have
				// been tried by then.
				if (!point.Source.Time.HasValue) {
					return null;
				}
				if (previous != null && previous.Source.Time.Value <= dateTime && dateTime <= point.Source.Time.Value) {
					double span = (point.Source.Time.Value - previous.Source.Time.Value).TotalSeconds;
					// p is the fraction of the way from previous to point. With times 0 s and 600
					// s and dateTime at 300 s, p = 300 / 600 = 0.5. Equal times give 0 instead of
					// dividing by zero.
					double p = span == 0 ? 0 : (dateTime - previous.Source.Time.Value).TotalSeconds / span;
					return new FindTimeResult(previous, point, p);
				}
				previous = point;
			}
			return null;
		}

		public bool IsSelected {
			get {
				return isSelected;
			}
			set {
				isSelected = value;
				OnPropertyChanged("IsSelected");
			}
		}

		public bool IsVisible {
			get {
				return isVisible;
			}
			set {
				isVisible = value;
				OnPropertyChanged("IsVisible");
			}
		}

		public Color Color {
			get {
				return (Source.Color != null)
					? (Source.Color.Value)
					: color;
			}
			set {
				Source.Color = value;
				OnPropertyChanged("Color");
			}
		}

		public void GetBounds(BoundsBuilder builder) {
			foreach (var point in Points) {
				point.GetBounds(builder);
			}
		}
	}
}
