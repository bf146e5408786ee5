/*
 * Exposes a DataModel's photo collection to the UI as commands for loading files, reloading,
 * removing, applying a time correction, exporting to CSV, and sending filtered subsets to the
 * map's photo layer. Command parameters arrive as untyped objects, either a single Photo or a list
 * of selected items, and ForEach handles both shapes. Loading a file first removes any entry with
 * the same full name, so a reload replaces an entry instead of duplicating it. The constructor
 * sorts the collection's default view before creating the commands.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Calririx.GpxExplorer.Data;
using Calririx.GpxExplorer.UI;
using Calririx.Common;
using Calririx.Common.Extensions;
using Microsoft.Win32;
using Calririx.GpxExplorer.ViewModel;
using Calririx.CoordinateSystem2D.Layers;
using System.Windows;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace Calririx.GpxExplorer.Workspace
{
    public class PhotoManager
    {
        private DataModel data;
        /// <summary>
        /// Supplies the photos layer that the Show commands fill.
        /// </summary>
        private AreaManager area;

        #region command

        public ICommand LoadCommand { get; private set; }
        public ICommand ManageCommand { get; private set; }
        public ICommand SetTimeCorrectionCommand { get; private set; }
        public ICommand ReloadCommand { get; private set; }
        public ICommand RemoveCommand { get; private set; }
        public ICommand ExportCsvCommand { get; private set; }
        public ICommand ShowAllCommand { get; private set; }
        public ICommand ShowLocatedCommand { get; private set; }
        public ICommand ShowUnlocatedCommand { get; private set; }
        public ICommand ShowAmbiguousCommand { get; private set; }

        #endregion
        /// <summary>
        /// Same instance as data.Photos; every command reads or changes its Collection.
        /// </summary>
        public Photos Photos { get; private set; }

        public PhotoManager(DataModel data, AreaManager area)
        {
            this.data = data;
            this.Photos = data.Photos;
            this.area = area;
            // The sort goes on the shared default view, so any control bound directly to
            // Photos.Collection sees photos ordered by CorrectedCreationTime; it is skipped when
            // the view reports it cannot sort.
            var photos = CollectionViewSource.GetDefaultView(Photos.Collection);
            if(photos.CanSort){
                photos.SortDescriptions.Add(new SortDescription("CorrectedCreationTime", ListSortDirection.Ascending));
            }
            CreateCommnads();
        }

        /// <summary>
        /// A list parameter is reloaded in a single Load call with all its full names; a single
        /// Photo goes through ForEach, and any other parameter is ignored.
        /// </summary>
        private void Reload(object items)
        {
            if (items is IList)
            {
                Load((from Photo p in (items as IList) select p.FullName).ToArray());
            }
            else
            {
                ForEach(items, p => { Load(p.FullName); });
            }
        }

        private void SetTimeCorrection(object o)
        {
            TimeCorrectionWindow win = new TimeCorrectionWindow();
            // The correction is applied only when the dialog returns true; cancelling leaves every
            // photo unchanged.
            if (win.ShowDialog() == true)
            {
                ForEach(o, p => { p.TimeCorrection = win.TimeCorrection; });
            }
        }

        private void Remove(object o)
        {
            ForEach(o, p =>
            {
                Photos.Collection.Remove(p);
            });
        }

        /// <summary>
        /// The list is copied into templist before any action runs, because it may be a live
        /// selection over Photos.Collection that Remove would change during enumeration. A
        /// parameter that is neither a list nor a Photo does nothing.
        /// </summary>
        private void ForEach(object items, Action<Photo> action)
        {
            if (items is IList)
            {
                List<Photo> templist = new List<Photo>();
                foreach (var item in items as IList)
                {
                    templist.Add(item as Photo);
                }
                foreach (var photo in templist)
                {
                    action(photo);
                }
            }
            else if (items is Photo)
            {
                action(items as Photo);
            }
        }

        private void Load()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Multiselect = true;
            if (dialog.ShowDialog() == true)
            {
                Load(dialog.FileNames);
            }
        }

        /// <summary>
        /// The old entry is removed before the Fail check, so reloading a file that now fails drops
        /// it from the collection instead of keeping the stale copy.
        /// </summary>
        private void Load(params string[] fileNames)
        {
            foreach (var fileName in fileNames)
            {
                var photo = new Photo(new Uri(fileName));
                Photos.Collection.RemoveWhere(p => p.FullName == fileName);
                if (!photo.Fail)
                {
                    Photos.Collection.Add(photo);
                }
            }
        }

        private void ExportCsv()
        {
            SaveFileDialog dialog = new SaveFileDialog();
            if (dialog.ShowDialog() == true)
            {
                using (CsvWriter writer = new CsvWriter(dialog.FileName))
                {
                    writer.WriteHeader(new string[]
                    {
                        "FullName",
                        "FileName",
                        "DateTime",
                        "Width",
                        "Height",
                        "Orientation",                        
                        "Lat",
                        "Lon",
                        "Elevation",
                        "Track",
                        "NoExifCreationTime",
                        "Ambiguous",
                    });
                    foreach (Photo photo in Photos.Collection)
                    {
                        // A photo matched by more than one location is flagged ambiguous and
                        // written as one row per location; a photo with no locations produces no
                        // row.
                        bool ambiguous = photo.Locations.Count > 1;
                        foreach (var loc in photo.Locations)
                        {
                            // Numbers use the invariant culture, so the decimal separator does not
                            // depend on the user's locale; a missing elevation is written as -1
                            // metres, and the two flag columns as 1 or 0.
                            writer.Write( new object[]
                            {
                                photo.FullName,
                                photo.FileName,
                                photo.CreationTime.ToString(CultureInfo.InvariantCulture),
                                photo.PixelWidth,
                                photo.PixelHeight,
                                (int)photo.Orientation,
                                loc.Position.LatTotalDegree.ToString(CultureInfo.InvariantCulture),
                                loc.Position.LonTotalDegree.ToString(CultureInfo.InvariantCulture),
                                (loc.Elevation??(Distance)(-1d)).GetDistanceValue(DistanceUnit.Meter).ToString(CultureInfo.InvariantCulture),
                                loc.Locator.Source.Name,
                                photo.FileCreationTimeUsed?1:0,
                                ambiguous?1:0
                            });
                        }
                    }
                }
            }
        }

        private void ShowPhotos(IList<Photo> photos)
        {
            // Each photo is wrapped in a PhotoRef with a default Point, and the layer receives the
            // whole list in one call.
            this.area.PhotosLayer.ShowImages((from p in photos
                                              select new PhotoRef(p,new Point())).Cast<IPhoto>().ToList());
        }

        private void Manage()
        {
            var win = new ManagePhotoWindow(this);
            // Show is non-modal, so this returns at once while the window stays open.
            win.Show();
        }

        /// <summary>
        /// Load, Manage, ExportCsv and the Show commands ignore the parameter; Remove,
        /// SetTimeCorrection and Reload act on it as a Photo or a list of Photos.
        /// </summary>
        private void CreateCommnads()
        {
            LoadCommand = new GenericCommand(o => { Load(); });
            ManageCommand = new GenericCommand(o => { Manage(); });
            RemoveCommand = new GenericCommand(o => { Remove(o); });
            SetTimeCorrectionCommand = new GenericCommand(o => { SetTimeCorrection(o); });
            ReloadCommand = new GenericCommand(o => { Reload(o); });
            ExportCsvCommand = new GenericCommand(o => { ExportCsv(); });
            ShowAllCommand = new GenericCommand(o => { ShowPhotos(Photos.Collection.ToList()); });
            // Located means at least one location, unlocated none, and ambiguous more than one,
            // the same rule the CSV export uses for its Ambiguous column.
            ShowLocatedCommand = new GenericCommand(o => { ShowPhotos(Photos.Collection.Where(p => p.Locations.Count>0).ToList()); });
            ShowUnlocatedCommand = new GenericCommand(o => { ShowPhotos(Photos.Collection.Where(p => p.Locations.Count == 0).ToList()); });
            ShowAmbiguousCommand = new GenericCommand(o => { ShowPhotos(Photos.Collection.Where(p => p.Locations.Count > 1).ToList()); });
        }
    }
}
