/*
 * A user-defined external program kept in the settings. Name and path are set through the
 * Serializable properties, availability means a file exists at the path, and the GPX writer is
 * chosen from Type. Each setter raises notifications for the properties derived from the value it
 * changes.
 */
using System.ComponentModel;
using System.IO;
using System.Windows.Media;
using Calririx.Common;
using Calririx.GpxExplorer.Data.ImportExport;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// An external application the user added; kept in the user settings (Settings.CustomExternalApplications).
    /// </summary>
    public class CustomExternalApplication : ExternalApplication, INotifyPropertyChanged
    {
        private string name;
        private string path;
        private ExternalApplicationType type;

        public string NameSerializable
        {
            get { return name; }
            set
            {
                name = value;
                OnPropertyChanged("NameSerializable");
                // Name reads the same field, so listeners bound to Name are told as well.
                OnPropertyChanged("Name");
            }
        }

        public string PathSerializable
        {
            get { return path; }
            set
            {
                path = value;
                // An empty property name tells listeners that all properties may have changed.
                // This covers Path, IsAvailable, Warning and Icon, which all depend on path.
                OnPropertyChanged(string.Empty);
            }
        }

        /// <summary>
        /// The GPX flavour written for the application; Unknown asks each time.
        /// </summary>
        public ExternalApplicationType Type
        {
            get { return type; }
            set
            {
                type = value;
                OnPropertyChanged("Type");
                // Writer is computed from type on each read, so it is announced together with
                // Type.
                OnPropertyChanged("Writer");
            }
        }

        public override bool IsAvailable
        {
            // Checked against the file system on every read; File.Exists returns false for a null
            // or empty path, which also sets Warning and makes Icon null.
            get { return File.Exists(path); }
        }

        public override bool Warning
        {
            get { return !IsAvailable; }
        }

        public override string Name
        {
            get { return name; }
        }

        public override ImageSource Icon
        {
            get { return IsAvailable ? IconsReader.GetIcon(path) : null; }
        }

        public override string Path
        {
            get { return path; }
        }

        public override IDataWriter Writer
        {
            get
            {
                if (type == ExternalApplicationType.Unknown)
                    return null;
                // GcGpx passes true to GpxWriter and DefaultGpx passes false; Unknown returned
                // null above.
                return new GpxWriter(type == ExternalApplicationType.GcGpx);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
