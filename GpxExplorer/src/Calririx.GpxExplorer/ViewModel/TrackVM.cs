using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Windows.Data;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.Data;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.ViewModel
{
	public class TrackVM : Wrapper<Track>, ISearchablePath, IGpsData, ISelectable, IHideable
	{
		static TrackVM() {
			// The converter casts to ObservableCollectionEx, so Track.Segments must be of that
			// type.
			WrapProperty(new PropertyWrapperInfo<Track>("Segments",
				r => r.Segments,
				null,
				o => new CollectionWrapper<TrackSegment, TrackSegmentVM>((ObservableCollectionEx<TrackSegment>)o),
				false
			));
		}

		private Distance distance;
		private Distance distanceJoined;
		private Distance? rised;
		private Distance? fallen;
		private Speed? avgSpeed;
		private Speed? avgSpeedJoined;
		private TimeSpan? duration;
		private TimeSpan? durationJoined;
		private Distance? risedJined;
		private Distance? fallenJoined;
		private CompositeCollection flatPoints = new CompositeCollection();
		private bool isSelected;
		private bool isVisible = true;
		private Color color;

		public TrackVM(Track source)
			: base(source)
		{
			// Both run before the Changed handler is attached, so construction raises no rebuild
			// through it.
			Recalculate();
			RebuildFlatPoints();

			//pokud barva neni definovana, tak nastavit prednastavenou barvu
			if (!source.Color.HasValue) {
				// The auto color is kept in the view model and not written to the source. The
				// Color getter prefers Source.Color, and only the setter stores a color on the
				// track.
				color = AutoColorSelector.GetNextColor();
			}

			Changed += new EventHandler<ChangedEventArgs>(TrackVM_Changed);
		}

		private void TrackVM_Changed(object sender, ChangedEventArgs e)
		{
			// Structural changes rebuild before recalculating and do not return, so the checks
			// below still run.
			if (e.Type == ChangeType.Reset
				|| e.Type == ChangeType.ChildAdded
				|| e.Type == ChangeType.ChildRemoved) {
					RebuildFlatPoints();
					Recalculate();
			}

			if (e.Type == ChangeType.PropertyChanged
				&& e.PathEquals("Segments", "Points")) {
					Recalculate();
					RebuildFlatPoints();
					return;
			}

			// Changes beneath the points' Source only affect the computed values, so the flat list
			// is left as it is.
			if (e.BeginsPathWith("Segments", "Points", "Source")) {
				Recalculate();
			}
		}

		private void RebuildFlatPoints() {
			// The same CompositeCollection instance is cleared and refilled, so bindings to
			// FlatPoints keep working. Each container refers to a segment's Points collection, so
			// point changes show without a rebuild, but added or removed segments need one.
			flatPoints.Clear();
			foreach (TrackSegmentVM segmentVM in Segments) {
				flatPoints.Add(new CollectionContainer() {
					Collection = segmentVM.Points,
				});
			}
		}

		public IEnumerable<TrackPointVM> GetAllPoints() {
			return from segment in Segments
				   from point in segment.Points
				   select point;
		}

		public CollectionWrapper<TrackSegment, TrackSegmentVM> Segments {
			get {
				return (CollectionWrapper<TrackSegment, TrackSegmentVM>)GetWrapper("Segments");
			}
		}

		public CompositeCollection FlatPoints {
			get {
				return this.flatPoints;
			}
		}

		/// <summary>
		/// Získá příslušný atribut pro bod, který je zadán virtuálně například mezi dvěma konktrétními
		/// body několikátým parametrem
		/// </summary>
		/// <param name="attribute">Atribut, ke kterému hledáme hodnotu</param>
		/// <param name="includeGaps">zda zohledňovat původní body</param>
		/// <param name="previous">Bod, který je před bodem</param>
		/// <param name="next">Bod, za bodem</param>
		/// <param name="parameter">Určuje poměrnou vzdálenost</param>
		/// <returns>Vrací nalezenou hodnotu nebo NaN</returns>
		public TrackPointAttributeValue<double> GetAttributeValue(TrackPointAttributeInfo attribute, bool includeGaps, TrackPointVM previous, TrackPointVM next, double parameter) {
			// Type2 attributes take the next point's value without interpolation.
			if (attribute.Type == TrackPointAttributeType.Type2) {
				return next.GetAttributeValue(attribute, includeGaps);
			}
			var previousPointValue = previous.GetAttributeValue(attribute, includeGaps);
			var nextPointValue = next.GetAttributeValue(attribute, includeGaps);
			if (previousPointValue.State != AttributeValueState.ValueAvailable
				|| nextPointValue.State != AttributeValueState.ValueAvailable) {
				//není platná hodnota
				return TrackPointAttributeValue<double>.CreateUnavailable();
			}

			// Example: 200 and 260 with parameter 0.5 give 230.
			return previousPointValue.Value + (nextPointValue.Value - previousPointValue.Value) * parameter;
		}

		public Distance Distance {
			get {
				return distance;
			}
			private set {
				distance = value;
				OnPropertyChanged("Distance");
			}
		}

		public Distance DistanceJoined {
			get {
				return distanceJoined;
			}
			private set {
				distanceJoined = value;
				OnPropertyChanged("DistanceJoined");
			}
		}

		public Distance? Rised {
			get {
				return rised;
			}
			private set {
				rised = value;
				OnPropertyChanged("Rised");
			}
		}

		public Distance? Fallen {
			get {
				return fallen;
			}
			private set {
				fallen = value;
				OnPropertyChanged("Fallen");
			}
		}

		public Speed? AvgSpeed {
			get {
				return avgSpeed;
			}
			private set {
				avgSpeed = value;
				OnPropertyChanged("AvgSpeed");
			}
		}

		public Speed? AvgSpeedJoined {
			get {
				return avgSpeedJoined;
			}
			private set {
				avgSpeedJoined = value;
				OnPropertyChanged("AvgSpeedJoined");
			}
		}

		public TimeSpan? Duration {
			get {
				return duration;
			}
			private set {
				duration = value;
				OnPropertyChanged("Duration");
			}
		}

		public TimeSpan? DurationJoined {
			get {
				return durationJoined;
			}
			private set {
				durationJoined = value;
				OnPropertyChanged("DurationJoined");
			}
		}

		public Distance? RisedJoined {
			get {
				return risedJined;
			}
			set {
				risedJined = value;
				OnPropertyChanged("RisedJoined");
			}
		}

		public Distance? FallenJoined {
			get {
				return fallenJoined;
			}
			set {
				fallenJoined = value;
				OnPropertyChanged("FallenJoined");
			}
		}


		/// <summary>
		/// Získá více bodů na základě vstupních parametrů (včetně)
		/// <para>Fce pritom nezarucuje, ze tyto parametry jsou platne, tudiz musí byt StartSegmentIndex menší nebo rovný EndSegmentIndex</para>
		/// <para>Zároveň musí být StartPointIndex menší EndPointIndex v případě že se StartSegmentIndex rovná EndSegmentIndex</para>
		/// </summary>
		/// <param name="startSegmentIndex">Index segmentu, kde se má začít</param>
		/// <param name="startPointIndex">Index bodu v segmentu, kde se má započíst</param>
		/// <param name="endSegmentIndex">Index segmentu, kde se má skončit</param>
		/// <param name="endPointIndex">Index bodu v segmentu, kde se má skončit</param>
		/// <param name="includeFirst">Určuje zda se má zahrnout první bod na stanoveném indexu do výsledku</param>
		/// <param name="includeLast">Určuje zda se má zahrnout poslední bod na stanoveném indexu do výsledku</param>
		/// <returns>Vrací enumerable obsahujíc všechny bodny pokrývající načtené parametry</returns>
		public IEnumerable<TrackPointVM> GetPoints(int startSegmentIndex, int startPointIndex, int endSegmentIndex, int endPointIndex, bool includeFirst, bool includeLast) {
			//parametry nejsou v pořádku
			if (startSegmentIndex > endSegmentIndex) {
				// This is an iterator method, so these exceptions are thrown on the first
				// MoveNext, not when GetPoints is called.
				throw new ArgumentException("StartSegment musí být menší než EndSegment");
			}
			if (startSegmentIndex == endSegmentIndex && startPointIndex > endPointIndex) {
				throw new ArgumentException("StartPoint musí být menší než EndPoint");
			}

			//zadáno stejné, takže se to zčásti opakuje, zde se to ošetří
			if (startSegmentIndex == endSegmentIndex && startPointIndex == endPointIndex) {
				// Start and end are the same point here. The loop below would skip it through
				// continue when includeFirst is false, never reach the isLast check and run on to
				// the end of the track, so this case returns the point only when both flags ask
				// for it.
				if (includeFirst && includeLast) {
					yield return Segments[startSegmentIndex].Points[startPointIndex];
				}
				yield break;
			}

			for (int si = startSegmentIndex; si <= endSegmentIndex; si++) {
				TrackSegmentVM currentSegment = this.Segments[si];
				for (int pi = (si == startSegmentIndex) ? startPointIndex : 0; pi < currentSegment.Points.Count; pi++) {
					// The skip has to come before the isLast test so that an excluded start point
					// is never treated as the end point.
					if (si == startSegmentIndex && pi == startPointIndex && !includeFirst) { continue; }
					bool isLast = si == endSegmentIndex && pi == endPointIndex;
					// Stopping before the yield leaves an excluded end point out and ends the
					// enumeration, so no points past it are returned.
					if (isLast && !includeLast) { yield break; }
					yield return currentSegment.Points[pi];
					if (isLast) { yield break; }
				}
			}
		}

		/// <summary>
		/// Vypočítá virtuální trackpoint který není skutečný a leží v mezích dvou neighbouring bodů
		/// </summary>
		/// <param name="segmentNumber">segment ve kterem hledat</param>
		/// <param name="pointNumber">bod v segmentu který hledat</param>
		/// <param name="parameter">poměrná poloha mezi body</param>
		public VirtualTrackPoint GetVirtualPoint(int segmentNumber, int pointNumber, double parameter) {
			TrackSegmentVM parentSegment = this.Segments[segmentNumber];
			TrackPointVM previousPoint = parentSegment.Points[pointNumber];
			TrackPointVM nextPoint;
			bool isInGap = false;
			// After the last point of a segment, the next point is the first point of the
			// following segment and the result is marked as lying in the gap. After the last point
			// of the track, next equals previous, so every parameter gives that point's own
			// values.
			if (parentSegment.Points.Count - 1 == pointNumber) {
				isInGap = segmentNumber + 1 < Segments.Count;
				nextPoint = isInGap ? Segments[segmentNumber + 1].Points[0] : previousPoint;
			} else {
				nextPoint = parentSegment.Points[pointNumber + 1];
			}

			VirtualTrackPoint ret = new VirtualTrackPoint();
			ret.IsInGap = isInGap;

			// Linear interpolation. Example: distances 100 and 140 with parameter 0.25 give 110.
			// The result is unavailable when either side lacks a value.
			ret.Distance = (previousPoint.Distance.HasValue && nextPoint.Distance.HasValue)
				? (previousPoint.Distance.Value + (nextPoint.Distance.Value - previousPoint.Distance.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			ret.DistanceJoined = (previousPoint.DistanceJoined.HasValue && nextPoint.DistanceJoined.HasValue)
				? (previousPoint.DistanceJoined.Value + (nextPoint.DistanceJoined.Value - previousPoint.DistanceJoined.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			// Time is interpolated in seconds. Example: 10 s and 30 s with parameter 0.5 give 20
			// s.
			ret.Duration = (previousPoint.Duration.HasValue && nextPoint.Duration.HasValue)
				? TimeSpan.FromSeconds(previousPoint.Duration.Value.TotalSeconds + (nextPoint.Duration.Value - previousPoint.Duration.Value).TotalSeconds * parameter)
				: TrackPointAttributeValue<TimeSpan>.CreateUnavailable();

			ret.DurationJoined = (previousPoint.DurationJoined.HasValue && nextPoint.DurationJoined.HasValue)
				? TimeSpan.FromSeconds(previousPoint.DurationJoined.Value.TotalSeconds + (nextPoint.DurationJoined.Value - previousPoint.DurationJoined.Value).TotalSeconds * parameter)
				: TrackPointAttributeValue<TimeSpan>.CreateUnavailable();

			ret.Elevation = (previousPoint.Elevation.HasValue && nextPoint.Elevation.HasValue)
				? (previousPoint.Elevation.Value + (nextPoint.Elevation.Value - previousPoint.Elevation.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			ret.Rised = (previousPoint.Rised.HasValue && nextPoint.Rised.HasValue)
				? (previousPoint.Rised.Value + (nextPoint.Rised.Value - previousPoint.Rised.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			ret.RisedJoined = (previousPoint.RisedJoined.HasValue && nextPoint.RisedJoined.HasValue)
				? (previousPoint.RisedJoined.Value + (nextPoint.RisedJoined.Value - previousPoint.RisedJoined.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			ret.Fallen = (previousPoint.Fallen.HasValue && nextPoint.Fallen.HasValue)
				? (previousPoint.Fallen.Value + (nextPoint.Fallen.Value - previousPoint.Fallen.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			ret.FallenJoined = (previousPoint.FallenJoined.HasValue && nextPoint.FallenJoined.HasValue)
				? (previousPoint.FallenJoined.Value + (nextPoint.FallenJoined.Value - previousPoint.FallenJoined.Value) * parameter)
				: TrackPointAttributeValue<Distance>.CreateUnavailable();

			return ret;
		}

		/// <summary>
		/// Získá body mezi dvěmi zadanými hodnotami na základě sledovaného attributu.
		/// </summary>
		public IList<ITrackPoint> GetPointsInInterval(double from, double to, TrackPointAttributeInfo attribute, bool joined) {
			FindTrackPointResult fromResult = FindTrackPoint(from, attribute, joined);
			FindTrackPointResult toResult = FindTrackPoint(to, attribute, joined);
			// Null when either bound lies outside the attribute's range or the track has fewer
			// than two points.
			if (fromResult == null || toResult == null) {
				return null;
			}
			// The previous point of "from" lies at or before the searched value and is replaced by
			// the virtual point, so it is excluded; the previous point of "to" lies at or before
			// "to" and is kept. When both searches return the same previous point, nothing is
			// yielded between the two virtual points.
			IEnumerable<TrackPointVM> points = GetPoints(
				fromResult.PreviousPoint.SegmentNumber, fromResult.PreviousPoint.NumberInSegment,
				toResult.PreviousPoint.SegmentNumber, toResult.PreviousPoint.NumberInSegment,
				false, true);

			List<ITrackPoint> ret = new List<ITrackPoint>();

			ret.Add(GetVirtualPoint(fromResult.PreviousPoint.SegmentNumber,
				fromResult.PreviousPoint.NumberInSegment,
				fromResult.Parameter));

			ret.AddRange(points);

			ret.Add(GetVirtualPoint(toResult.PreviousPoint.SegmentNumber,
				toResult.PreviousPoint.NumberInSegment,
				toResult.Parameter));

			return ret;
		}

		/// <summary>
		/// Vypočítá průměrné points, které sledují zadaný atribut.
		/// </summary>
		public IList<VirtualTrackPoint> GetAvgPoints(double from, TrackPointAttributeInfo attribute, bool joined, double step, double count) {
			List<VirtualTrackPoint> avgPoints = new List<VirtualTrackPoint>();

			FindTrackPointResult prevRes = null;
			// The loop runs while i < count, so a count of 2.5 gives three intervals. Interval i
			// covers from + step*i to from + step*(i+1), for example 0–100 and 100–200 with step
			// 100. Intervals outside the track add no point.
			for (int i = 0; i < count; i++) {
				IList<ITrackPoint> points = GetPointsInInterval(from + step * i, from + step * (i + 1), attribute, joined);
				if (points != null) {
					// Only the first interval with points is searched again. Its real previous
					// point becomes the baseline for the deltas of the first averaged point.
					if (prevRes == null) prevRes = FindTrackPoint(from + step * i, attribute, joined);
					VirtualTrackPoint avgPoint = VirtualTrackPoint.GetAvgPoint(points, attribute.GetSelector(joined));
					if (avgPoint != null) avgPoints.Add(avgPoint);
				}
			}
			ITrackPoint previousPoint;
			if (prevRes != null)
				previousPoint = prevRes.PreviousPoint;
			else
				previousPoint = VirtualTrackPoint.CreateFirst();

			// Each averaged point gets its deltas against the averaged point before it. The guards
			// look only at the previous point's values.
			for (int i = 0; i < avgPoints.Count; i++) {
				VirtualTrackPoint avgPoint = avgPoints[i];

				if (previousPoint.DurationJoined.HasValue)
					DurationDeltaCalculator.Calculate(previousPoint, true, avgPoint);

				DistanceDeltaCalculator.Calculate(previousPoint, true, avgPoint);

				if (previousPoint.DurationJoined.HasValue)
					SpeedCalculator.Calculate(previousPoint, true, avgPoint);

				if (previousPoint.DurationJoined.HasValue && previousPoint.Elevation.HasValue)
					VerticalSpeedCalculator.Calculate(previousPoint, true, avgPoint);

				if (previousPoint.Elevation.HasValue)
					SlopeCalculator.Calculate(previousPoint, true, avgPoint);

				if (previousPoint.DurationJoined.HasValue)
					AccelerationCalculator.Calculate(previousPoint, true, avgPoint);

				previousPoint = avgPoint;
			}

			return avgPoints;
		}

		/// <summary>
		/// Rozhodne zda je v kolekci vyhledana hodnota, a pokud ano,
		/// vraci pak parametr leze.
		/// </summary>
		/// <param name="value">Hledana hodnota</param>
		/// <param name="attribute">dany point attribute</param>
		/// <param name="joined">jestli se ma brat od startu nebo od posledniho bodu</param>
		public FindTrackPointResult FindTrackPoint(double value, TrackPointAttributeInfo attribute, bool joined) {
			// The linear scan relies on the values never decreasing along the track, and only then
			// do the first and last points bound the range.
			if (!attribute.OnlyGrowing) {
				throw new InvalidOperationException("Vyhledávání může probíhat pouze podle parametru, který pořád roste.");
			}
			List<TrackPointVM> allPoints = GetAllPoints().ToList();
			if (allPoints.Count == 0) {
				return null;
			}

			//Hledat podle hranicnich hodnot které by měly odpovídat maximu a minimu hodnot hledaného atributu
			var firstPointValue = allPoints.First().GetAttributeValue(attribute, joined);
			var lastPointValue = allPoints.Last().GetAttributeValue(attribute, joined);

			if (firstPointValue.HasValue && lastPointValue.HasValue) {
				//hledaná hodnota leží mimo rozsah hodnot
				if (firstPointValue.GetDoubleValue() > value || lastPointValue.GetDoubleValue() < value) {
					return null;
				} else {
					return DoSlowSearch(allPoints, value, attribute, joined);
				}

			} else {
				if (firstPointValue.GetDoubleValue() > value || lastPointValue.GetDoubleValue() < value) {
					return null;
				} else {
					return DoSlowSearch(allPoints, value, attribute, joined);
				}
			}
		}

		private FindTrackPointResult DoSlowSearch(List<TrackPointVM> allPoints, double value, TrackPointAttributeInfo attribute, bool joined) {
			//check kvuli nulovemu segmentu
			if (allPoints.Count < 2) {
				return null;
			}

			TrackPointVM previousPoint = allPoints[0];
			double prevValue = previousPoint.GetAttributeValue(attribute, joined).GetDoubleValue();

			// The scan starts at index 0, so the first point is compared with itself. A value
			// below the first point's value returns null.
			for (int i = 0; i < allPoints.Count; i++) {
				TrackPointVM currentPoint = allPoints[i];
				double curValue = currentPoint.GetAttributeValue(attribute, joined).GetDoubleValue();

				//pokud je aktualni hodnota vetsi nez hledana, tak se hledani ukonci
				if (curValue > value) {
					//pokud je ale v tomto případě předchozí hodnota menší než ta co je hledaná, tak hodnota byla nalezena
					//a je mezi bodem a predchozim
					if (prevValue <= value) {
						bool differentSegment = currentPoint.SegmentNumber != previousPoint.SegmentNumber;
						//Zde se delí hodnoty - hledaná, hodnota minulá, hodnota aktuální mínus hodnota minulá
						return new FindTrackPointResult(previousPoint, ((value - prevValue) / (curValue - prevValue)), differentSegment);
					} else {
						//hodnota nebyla nalezena
						return null;
					}
				}
				previousPoint = currentPoint;
				prevValue = previousPoint.GetAttributeValue(attribute, joined).GetDoubleValue();
			}
			//hodnota posledniho bodu je take nalezena, a to v nem samotnem
			if (prevValue == value) {
				return new FindTrackPointResult(previousPoint, 0, false);
			}
			return null;
		}


		/// <summary>
		/// Najde odpovídající TrackPointVM co se týká dateTime. Vypocita zlomek.
		/// </summary>
		/// <param name="dateTime">Hledaný čas</param>
		/// <param name="searchInInterruptSegments">Jestli se má prohledávat i přes mezery</param>
		/// <returns>Výsledek hledání nebo null</returns>
		public FindTimeResult FindTime(DateTime dateTime, bool searchInInterruptSegments) {
			List<DateTime> dateTimes = new List<DateTime>() { dateTime };
			var ret = FindTime(dateTimes, searchInInterruptSegments);
			if (ret == null) {
				return null;
			}
			// When nothing matched, FirstOrDefault gives the default pair, whose Value is null.
			return ret.FirstOrDefault().Value;
		}

		public IDictionary<DateTime, FindTimeResult> FindTime(List<DateTime> dateTimes, bool searchInInterruptSegments) {
			// This sorts the caller's list in place. The scan below depends on the times being
			// ascending, so each time is consumed at most once.
			dateTimes.Sort();
			Dictionary<DateTime, FindTimeResult> ret = new Dictionary<DateTime, FindTimeResult>();

			TrackPointVM prevPoint = null;
			int timeNumber = 0;
			IEnumerable<TrackPointVM> points = from segment in this.Segments
											   from point in segment.Points
											   select point;

			if (!points.Any()) {
				return ret;
			}

			// Times before the track's first point form a prefix of the sorted list and get no
			// result.
			while (timeNumber < dateTimes.Count && dateTimes[timeNumber] < points.First().Source.Time) {
				timeNumber++;
			}

			if (timeNumber == dateTimes.Count) {
				//když je timenumber už na konci, tak konec a vraceni
				return ret;
			}

			foreach (TrackSegmentVM segVM in this.Segments) {
				foreach (TrackPointVM point in segVM.Points) {
					if (!point.Source.Time.HasValue) {
						// A single point without a time discards the whole result, including times
						// already matched.
						return null;
					}

					if (prevPoint != null) {
						for (; timeNumber < dateTimes.Count; timeNumber++) {
							DateTime date = dateTimes[timeNumber];
							// A time that falls before the pair's start is skipped for good. After
							// a segment break with searchInInterruptSegments off, this drops times
							// that lie in the gap.
							if (date < prevPoint.Source.Time.Value) { continue; }
							// A time after this pair is left for later pairs, so timeNumber
							// carries over.
							if (date > point.Source.Time.Value) { break; }
							//body se stejnym casem: hledany cas je primo v predchozim bode
							double par = point.Source.Time.Value == prevPoint.Source.Time.Value ? 0 : ((date - prevPoint.Source.Time.Value).TotalSeconds
								/ (point.Source.Time.Value - prevPoint.Source.Time.Value).TotalSeconds);
							ret[dateTimes[timeNumber]] = new FindTimeResult(prevPoint, point, par);
						}
					}

					prevPoint = point;
				}
				if (!searchInInterruptSegments) {
					// Clearing prevPoint stops any pair from spanning two segments.
					prevPoint = null;
				}
			}

			return ret;
		}

		public IEnumerable<FindPositionResult> FindPosition(IPoint position, FindPositionArgs args) {
			var helper = new FindPositionHelper(args, from seg in Segments
										  select seg.Points.Cast<IPoint>());

			return helper.GetResult(position.GetPos());
		}

		/// <summary>
		/// Recalculates calculable properties of object
		/// </summary>
		protected void Recalculate() {
			var helper = new TrackCalculationHelper(this);

			var sw = Stopwatch.StartNew();
			helper.Calculate();
			sw.Stop();

			// Every property is assigned and raises PropertyChanged on each recalculation, even
			// when its value is unchanged.
			AvgSpeed = (Speed?)helper.AvgSpeed;
			AvgSpeedJoined = (Speed?)helper.AvgSpeedJoined;
			Distance = (Distance)helper.Distance;
			DistanceJoined = (Distance)helper.DistanceJoined;
			Fallen = (Distance?)helper.Fallen;
			FallenJoined = (Distance?)helper.FallenJoined;
			Rised = (Distance?)helper.Rised;
			RisedJoined = (Distance?)helper.RisedJoined;
			Duration = helper.Duration;
			DurationJoined = helper.DurationJoined;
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
			foreach (var seg in this.Segments) {
				seg.GetBounds(builder);
			}
		}
	}
}
