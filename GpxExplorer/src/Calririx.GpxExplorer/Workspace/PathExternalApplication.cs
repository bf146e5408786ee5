/*
 * Describes an external program found at the first existing path among several candidates, and
 * supplies its icon and the IDataWriter used for data handed to it. If no candidate path exists,
 * IsAvailable stays false and Path and Icon stay null.
 */
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using System.Collections.Generic;
using Calririx.GpxExplorer.Data.ImportExport;
using Calririx.Common;

namespace Calririx.GpxExplorer.Workspace
{
    public class PathExternalApplication : ExternalApplication
    {
        private bool available;
        private IDataWriter writer;
        private string name;
        private string path;
        private ImageSource icon;
        
        public PathExternalApplication(string name, IDataWriter writer, IEnumerable<string> paths)
        {
            this.name = name;
            this.writer = writer;
            // Candidates are checked in the given order; the first existing file wins and later
            // paths are never examined.
            foreach (var item in paths)
            {
                if (File.Exists(item))
                {
                    path = item;
                    LoadIcon();
                    available = true;
                    break;
                }
            }
        }

        private void LoadIcon()
        {
            icon = IconsReader.GetIcon(path);
        }

        public override bool IsAvailable
        {
            get { return available; }
        }
        public override bool Warning
        {
            // This kind of application never reports a warning.
            get { return false; }
        }
        public override string Name
        {
            get { return name; }
        }
        public override ImageSource Icon
        {
            get { return icon; }
        }
        public override string Path
        {
            get { return path; }
        }
        public override IDataWriter Writer
        {
            get { return writer; }
        }
    }
}
