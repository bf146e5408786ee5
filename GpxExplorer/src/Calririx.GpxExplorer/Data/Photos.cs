/*
 * Holds the photo collection and recomputes each photo's track locations by matching its corrected
 * creation time against every track. Watcher handlers re-locate a single photo when it is added or
 * its time changes. They re-locate all photos when a track is added, removed or changed, or when
 * the tracks are reset.
 */
using System.Collections.Generic;
using System.Linq;
using Calririx.GpxExplorer.Computing;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Workspace;
using Calririx.MVVM;

namespace Calririx.GpxExplorer.Data
{
    /// <summary>
    /// The loaded photos. Each photo is located on the tracks by its corrected creation time
    /// (Photo.Locations), again whenever its time or the tracks change.
    /// </summary>
    public class Photos : DataItem
    {
        private ObservableCollectionEx<TrackVM> tracks;

        public Photos(ObservableCollectionEx<TrackVM> tracks, DataChangeWatcher watcher)
        {
            this.tracks = tracks;
            // Registers the collection as a watched property, starting empty.
            DefineWatchedProperty("Collection", new ObservableCollectionEx<Photo>());

            watcher.ObjectAdded += (s, e) =>
            {
                if (e.Object is Photo) Locate(new[] { (Photo)e.Object });
                else if (e.Object is TrackVM) Locate(Collection);
            };
            watcher.ObjectRemoved += (s, e) => { if (e.Object is TrackVM) Locate(Collection); };
            watcher.TrackDataChanged += (s, e) => Locate(Collection);
            watcher.TracksReseted += (s, e) => Locate(Collection);
            watcher.PhotoTimeChanged += (s, e) => Locate(new[] { e.Object });
        }

        public ObservableCollectionEx<Photo> Collection
        {
            get { return GetWatchedProperty<ObservableCollectionEx<Photo>>("Collection"); }
        }

        /// <summary>
        /// Clears the old locations first. A photo then gains one location per track whose FindTime
        /// result contains its time, and none if no track does.
        /// </summary>
        private void Locate(IList<Photo> photos)
        {
            foreach (var photo in photos)
                photo.Locations.Clear();

            // All times go to each track in one FindTime call rather than one call per photo.
            var times = photos.Select(p => p.CorrectedCreationTime).ToList();
            foreach (var track in tracks)
            {
                var found = track.FindTime(times, false);
                // A null result skips the track for every photo.
                if (found == null) continue;

                foreach (var photo in photos)
                {
                    FindTimeResult result;
                    // The lookup uses the same CorrectedCreationTime key, so photos with equal
                    // times share one result but each gets its own LocatedPhoto.
                    if (found.TryGetValue(photo.CorrectedCreationTime, out result))
                        photo.Locations.Add(new LocatedPhoto(photo, track, result));
                }
            }
        }
    }
}
