/*
 * An immutable value describing one import device: the drive name used as the Id, a display name,
 * and its GPX directory.
 */
namespace Calririx.GpxExplorer.Workspace
{
    public struct ImportSource
    {
        public ImportSource(string id, string name, string root)
            : this()
        {
            this.Id = id;
            this.Name = name;
            this.DirectoryPath = root;
        }

        public string Id { get; private set; }
        public string Name { get; private set; }

        public string DirectoryPath { get; private set; }
    }
}
