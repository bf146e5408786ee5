namespace Calririx.Maps.Downloader
{
    /// <summary>
    /// Úloha stažení s nástrojem pro aktualizaci jejího stavu.
    /// </summary>
    public class TaskUpdaterPair
    {
        /// <summary>
        /// Pairs a task with the updater that changes its state; both are set once here and never
        /// replaced.
        /// </summary>
        public TaskUpdaterPair(DownloadTask task, DownloadTaskUpdater updater)
        {
            this.Task = task;
            this.Updater = updater;
        }

        public DownloadTask Task { get; private set; }
        public DownloadTaskUpdater Updater { get; private set; }
    }
}
