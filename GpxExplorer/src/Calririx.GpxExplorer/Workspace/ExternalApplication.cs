using System.Windows.Media;
using Calririx.GpxExplorer.Data.ImportExport;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// A program the data can be sent to, as a temporary GPX file.
    /// </summary>
    public abstract class ExternalApplication
    {
        public abstract bool IsAvailable { get; }

        /// <summary>
        /// True when the application is not where it is said to be.
        /// </summary>
        public abstract bool Warning { get; }

        /// <summary>
        /// Name, Icon and Path are read-only here; each concrete application supplies its own
        /// values.
        /// </summary>
        public abstract string Name { get; }

        public abstract ImageSource Icon { get; }

        public abstract string Path { get; }

        /// <summary>
        /// The GPX flavour the application reads; null when the user is asked each time.
        /// </summary>
        public abstract IDataWriter Writer { get; }
    }
}
