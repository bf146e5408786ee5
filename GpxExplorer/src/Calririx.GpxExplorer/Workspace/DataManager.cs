/*
 * Runs the workspace's data commands: importing GPX from files, samples and connected devices,
 * removing objects, exporting, and opening external applications. Sources lists drives that have a
 * Garmin\GPX folder, capped at three. It is filled at start-up and then kept current from the disk
 * watcher's events on the UI thread. The constructor builds the commands, scans the drives, then
 * builds the built-in application list before combining it with the user's custom list. Imports
 * and exports both go through ImportExportWindow, which decides which waypoints, routes and tracks
 * take part.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Resources;
using Calririx.Common;
using Calririx.Common.Extensions;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.UI;
using Calririx.GpxExplorer.ViewModel;
using Microsoft.Win32;
using Calririx.GpxExplorer.Data.ImportExport;
using System.IO;
using Calririx.MVVM;
using System.Windows.Data;
using System.Diagnostics;

namespace Calririx.GpxExplorer.Workspace
{
    public class DataManager
    {
        private DataModel data;
        private PhotoManager photoManager;
        /// <summary>
        /// Read and toggled only by ImportSampleFromRibbon.
        /// </summary>
        private bool ignore;

        public DataManager(DataModel data, AreaManager area)
        {
            this.data = data;
            this.photoManager = new PhotoManager(data, area);
            this.Sources = new ObservableCollection<ImportSource>();
            // Only removable drives, network drives and drives with no root directory are
            // reported.
            this.watcher.DiskTypesFilter = DiskTypes.Removable | DiskTypes.Network | DiskTypes.NoRootDirectory;

            this.watcher.DiskConnected += (driveInfo) => watcher_NewDiskConnected(driveInfo);

            this.watcher.DiskDisconnected += watcher_DiskDisconnected;
            this.CreateCommands();
            // Reads DriveInfo.GetDrives() once, and later changes come through the watcher events.
            this.FindDevices();
            this.FindExternalApplications();
            // FindExternalApplications has to run first, because the first container holds the
            // list that exists at this point. A null list would give an empty container. Both
            // containers sit in one CompositeCollection so a single bound list shows built-in and
            // custom applications.
            this.allExternalApplications = new CompositeCollection
                                               {
                                                   new CollectionContainer
                                                       {
                                                           Collection = this.ExternalApplications
                                                       },
                                                   new CollectionContainer
                                                       {
                                                           Collection = this.CustomExternalApplications,
                                                       }
                                               };
        }

        public PhotoManager PhotoManager
        {
            get { return this.photoManager; }
        }

        #region ImportSources
        public ObservableCollection<ImportSource> Sources { get; set; }

        /// <summary>
        /// A field initializer, so the watcher exists before the constructor body hooks its events.
        /// </summary>
        private DiskConnectedWatcher watcher = new DiskConnectedWatcher();

        private void FindDevices()
        {
            foreach (var drive in DriveInfo.GetDrives())
            {
                if (this.IsGpsDevice(drive))
                {
                    this.AddImportSource(drive);
                }

                // too many sources
                if (this.Sources.Count >= 3)
                {
                    // Stops the scan once three sources are found, even if more drives have the
                    // folder.
                    break;
                }
            }
        }

        private void watcher_DiskDisconnected(DriveInfo driveInfo)
        {
            // Invoke runs the removal on the application's dispatcher thread and waits for it,
            // whatever thread raised the event.
            App.Current.Dispatcher.Invoke(new Action<DriveInfo>((d) =>
            {
                this.Disconnect(d);
            }), driveInfo);
        }

        private void watcher_NewDiskConnected(DriveInfo driveInfo)
        {
            App.Current.Dispatcher.Invoke(new Action<DriveInfo>((d) =>
            {
                this.Connect(d);
            }), driveInfo);
        }

        private void Connect(DriveInfo driveInfo)
        {
            if (this.IsGpsDevice(driveInfo))
            {
                // Keeps the cap of three by dropping the oldest source, index 0, before adding the
                // new drive.
                if (this.Sources.Count >= 3)
                {
                    this.Sources.RemoveAt(0);
                }
                this.AddImportSource(driveInfo);
            }
        }

        private void Disconnect(DriveInfo driveInfo)
        {
            this.RemoveImportSource(driveInfo);
        }

        private void AddImportSource(DriveInfo driveInfo)
        {
            // The label puts the root path in brackets before the volume label, for example "[E:\]
            // LABEL" for root E:\.
            var str = String.Format("[{0}] {1}", driveInfo.RootDirectory.FullName, driveInfo.VolumeLabel);
            // The Id is the drive name, and RemoveImportSource matches on it when the drive goes
            // away.
            this.Sources.Add(new ImportSource(driveInfo.Name, str, GetGpxPath(driveInfo)));
        }

        private void RemoveImportSource(DriveInfo driveInfo)
        {
            this.Sources.RemoveWhere(s => s.Id == driveInfo.Name);
        }

        private bool IsGpsDevice(DriveInfo driveInfo)
        {
            string path = GetGpxPath(driveInfo);
            // A drive counts as a device only when its GPX folder exists, and the check reads the
            // drive.
            return Directory.Exists(path);
        }

        private static string GetGpxPath(DriveInfo driveInfo)
        {
            // For root "E:\" this gives "E:\Garmin\GPX".
            return Path.Combine(driveInfo.RootDirectory.FullName, "Garmin\\GPX");
        }
        #endregion

        #region CommandsMethods
        /// <summary>
        /// Removes a single waypoint, track or route from its collection. For any other enumerable
        /// it removes each element in turn, recursing into nested enumerables.
        /// </summary>
        private void RemoveObject(object obj)
        {
            if (obj is WaypointVM)
            {
                this.data.Waypoints.Remove(obj as WaypointVM);
            }
            else if (obj is TrackVM)
            {
                this.data.Tracks.Remove(obj as TrackVM);
            }
            else if (obj is RouteVM)
            {
                this.data.Routes.Remove(obj as RouteVM);
            }
            else if (obj is IEnumerable)
            {
                // The elements are copied first, so the loop doesn't read a collection that this
                // same removal changes.
                foreach (var o in (obj as IEnumerable).Cast<object>().ToList())
                {
                    this.RemoveObject(o);
                }
            }
        }

        private void RemoveVisible(object arg)
        {
            // Expects every item returned by GetAllObjects to be IHideable. The list is built
            // before removal starts.
            IEnumerable<DataItem> toRemove = (from o in data.GetAllObjects()
                                              where (o as IHideable).IsVisible
                                              select o).ToList();

            this.RemoveObjects(toRemove);
        }

        private void RemoveHidden(object arg)
        {
            var toRemove = (from o in data.GetAllObjects()
                            where !(o as IHideable).IsVisible
                            select o).ToList();

            this.RemoveObjects(toRemove);
        }

        private void RemoveObjects(IEnumerable<DataItem> toRemove)
        {
            var result = UserMessages.Question(LocalizationManager.Instance.GetString("questionRemoveObjects"),
                                 LocalizationManager.Instance.GetString("yes"),
                                 LocalizationManager.Instance.GetString("no"));

            // 0 is the first answer passed, "yes". Any other result removes nothing.
            if (result == 0)
            {
                foreach (var o in toRemove.ToList())
                {
                    this.RemoveObject(o);
                }
            }
        }

        private void Import(string directory)
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "GPX|*.gpx|All files|*.*";
            // A missing directory leaves the dialog at its default folder.
            if (Directory.Exists(directory))
            {
                openFileDialog.InitialDirectory = directory;
            }
            if (openFileDialog.ShowDialog() == true && File.Exists(openFileDialog.FileName))
            {
                using (var fs = new FileStream(openFileDialog.FileName, FileMode.Open, FileAccess.Read))
                {
                    // The file is open only for the read, and the using block closes it once the
                    // import dialog returns.
                    Import(fs);
                }
            }
        }

        private void Import(Stream fs)
        {
            GpxReader reader = new GpxReader();
            DataReaderResult result = reader.Load(fs);

            ImportExportWindow window = new ImportExportWindow(result);
            if (window.ShowDialog() == true)
            {
                // Only the items the user selected in the window are added, and nothing is added
                // if the window is cancelled.
                this.data.Waypoints.AddRange(window.SelectedWaypoints);
                this.data.Routes.AddRange(window.SelectedRoutes);
                this.data.Tracks.AddRange(window.SelectedTracks);
            }
        }

        private void ImportSample(object arg)
        {
            // The argument is appended as the resource file name under Resources/SampleGPX in the
            // application's pack URI.
            StreamResourceInfo resource = Application.GetResourceStream(new Uri(@"pack://application:,,,/GpxExplorer;Component/Resources/SampleGPX/" + arg));
            using (var stream = resource.Stream)
            {
                this.Import(stream);
            }
        }

        private void ImportSampleFromRibbon(object arg)
        {
            this.ignore = !this.ignore;
            if (!this.ignore)
            {
                this.ImportSample(arg);
            }
        }

        private void ExportGPX()
        {
            this.ExportToFile(new GpxWriter(false), "GPX|*.gpx|All files|*.*");
        }

        private void ExportGC()
        {
            // Passes true, the same flag OpenExternalApplication passes when the user picks the
            // second answer.
            this.ExportToFile(new GpxWriter(true), "GPX|*.gpx|All files|*.*");
        }

        private void ExportToFile(IDataWriter writer, string saveFileDialogFilter)
        {
            try
            {
                // The window lists all current data, and what the user selects there is written.
                ImportExportWindow window = new ImportExportWindow(data.Waypoints, data.Routes, data.Tracks);
                if (window.ShowDialog() == true)
                {
                    SaveFileDialog sfd = new SaveFileDialog();
                    sfd.Filter = saveFileDialogFilter;
                    if (sfd.ShowDialog() == true)
                    {
                        // FileMode.Create replaces an existing file of the same name.
                        using (var fs = new FileStream(sfd.FileName, FileMode.Create))
                        {
                            writer.Write(window.SelectedWaypoints, window.SelectedRoutes, window.SelectedTracks, fs);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure in the windows, the file or the writer ends here. On Yes the
                // exception opens in ObjectViewer.
                if (MessageBox.Show("Při exportu došlo k chybě. Chcete zobrazit podrobnosti?", string.Empty, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    ObjectViewer.ShowDialog(e);
                }
            }
        }

        private void ManageExternalApplications()
        {
            ManageExternalApplicationsWindow window = new ManageExternalApplicationsWindow(this);
            window.ShowDialog();
        }
        #endregion

        private List<ExternalApplication> externalApplications;
        private CompositeCollection allExternalApplications;

        #region AdditionalProperties

        public ObservableCollection<CustomExternalApplication> CustomExternalApplications
        {
            // The list lives in the App settings, so changes here change the settings' collection
            // itself.
            get { return App.Instance.Settings.CustomExternalApplications; }
        }

        public IEnumerable<ExternalApplication> ExternalApplications
        {
            get { return this.externalApplications; }
        }

        public CompositeCollection AllExternalApplications
        {
            get { return this.allExternalApplications; }
        }

        private void OpenExternalApplication(object arg)
        {
            ImportExportWindow window = new ImportExportWindow(data.Waypoints, data.Routes, data.Tracks);
            if (window.ShowDialog() == true)
            {
                var ea = arg as ExternalApplication;
                // A new GUID in the name gives each launch its own file in the temp folder.
                var tmpFileName = Path.Combine(Path.GetTempPath(), "GpxExplorerTMP" + Guid.NewGuid().ToString() + ".gpx");
                var writer = ea.Writer;
                // Applications with no writer, such as PSPad here, ask the user which GPX form to
                // write.
                if (writer == null)
                {
                    var result = UserMessages.Question(LocalizationManager.Instance.GetString("questionUseGcGpx"),
                        LocalizationManager.Instance.GetString("answerUseDefaultGpx"),
                        LocalizationManager.Instance.GetString("answerUseGcGpx"),
                        LocalizationManager.Instance.GetString("cancel"));

                    // null, from a dismissed question, or 2 ("cancel") stops before any file is
                    // written.
                    if (result == null || result == 2)
                    {
                        return;
                    }

                    // Answer 0 gives GpxWriter(false) and answer 1 gives GpxWriter(true).
                    writer = new GpxWriter(result == 1);
                }

                using (var fs = new FileStream(tmpFileName, FileMode.Create))
                {
                    writer.Write(window.SelectedWaypoints, window.SelectedRoutes, window.SelectedTracks, fs);
                }

                // The path is quoted so a temp path with spaces reaches the application as one
                // argument.
                Process.Start(ea.Path, "\"" + tmpFileName + "\"");
            }
        }

        private void AddExternalApplication()
        {
            // New entries start with the placeholder name "ExternalApplication".
            this.CustomExternalApplications.Add(new CustomExternalApplication() { NameSerializable = "ExternalApplication" });
        }

        private void RemoveExternalApplication(CustomExternalApplication ep)
        {
            // Removes the entries that are == to the given one.
            this.CustomExternalApplications.RemoveWhere(i => i == ep);
        }
        #endregion

        #region Commands

        private GenericCommand importCommand;
        private GenericCommand exportGPXCommand;
        private GenericCommand exportGCCommand;
        private GenericCommand openExternalApplicationCommand;
        private GenericCommand manageExternalApplicationsCommand;
        private GenericCommand addExternalApplicationCommand;
        private GenericCommand removeExternalApplicationCommand;
        private GenericCommand removeObjectCommand;

        /// <summary>
        /// Must run before any command property is read, which is why the constructor calls it
        /// early.
        /// </summary>
        private void CreateCommands()
        {
            // The command parameter is taken as the initial directory for the open dialog, and a
            // non-string gives null.
            this.importCommand = new GenericCommand(o => this.Import(o as string));
            this.exportGCCommand = new GenericCommand(o => this.ExportGC());
            this.exportGPXCommand = new GenericCommand(o => this.ExportGPX());
            this.openExternalApplicationCommand = new GenericCommand(this.OpenExternalApplication);
            this.manageExternalApplicationsCommand = new GenericCommand(o => this.ManageExternalApplications());

            this.addExternalApplicationCommand = new GenericCommand(o => this.AddExternalApplication());
            this.removeExternalApplicationCommand = new GenericCommand(o => this.RemoveExternalApplication(o as CustomExternalApplication));

            this.removeObjectCommand = new GenericCommand(RemoveObject);
            this.RemoveVisibleCommand = new GenericCommand(this.RemoveVisible);
            this.RemoveHiddenCommand = new GenericCommand(this.RemoveHidden);
            this.ImportSampleCommand = new GenericCommand(this.ImportSample);
        }

        public GenericCommand ImportCommand
        {
            get { return this.importCommand; }
        }
        public GenericCommand ExportGPXCommand
        {
            get { return this.exportGPXCommand; }
        }

        public GenericCommand ExportGCCommand
        {
            get { return this.exportGCCommand; }
        }

        public GenericCommand OpenExternalApplicationCommand
        {
            get { return this.openExternalApplicationCommand; }
        }

        public GenericCommand ManageExternalApplicationsCommand
        {
            get { return this.manageExternalApplicationsCommand; }
        }

        public GenericCommand AddExternalApplicationCommand
        {
            get { return this.addExternalApplicationCommand; }
        }

        public GenericCommand RemoveExternalApplicationCommand
        {
            get { return this.removeExternalApplicationCommand; }
        }

        public GenericCommand RemoveObjectCommand
        {
            get { return this.removeObjectCommand; }
        }

        public GenericCommand RemoveVisibleCommand { get; private set; }
        public GenericCommand RemoveHiddenCommand { get; private set; }

        public GenericCommand ImportSampleCommand { get; private set; }

        #endregion

        private void FindExternalApplications()
        {
            this.externalApplications = new List<ExternalApplication>();

            // The paths come from application resources. A resource that isn't an
            // IEnumerable<string> passes null.
            this.externalApplications.Add(
                new PathExternalApplication(
                    "MapSource", new GpxWriter(false), App.Instance.FindResource("MapsourcePaths") as IEnumerable<string>));

            this.externalApplications.Add(
                new PathExternalApplication(
                    "BaseCamp", new GpxWriter(false), App.Instance.FindResource("BaseCampPaths") as IEnumerable<string>));
            
            // A null writer makes OpenExternalApplication ask the user which GPX variant to write.
            this.externalApplications.Add(
                new PathExternalApplication(
                    "PSPad", null, App.Instance.FindResource("PSPadPaths") as IEnumerable<string>));
        }
    }
}
