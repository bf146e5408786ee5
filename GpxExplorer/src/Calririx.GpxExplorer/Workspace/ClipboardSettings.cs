namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// What the user chose for the clipboard (a user setting).
    /// </summary>
    public class ClipboardSettings
    {
        /// <summary>
        /// On by default, so clipboard items are offered until the user turns them off.
        /// </summary>
        public ClipboardSettings()
        {
            IsEnabled = true;
        }

        /// <summary>
        /// Whether coordinates and times copied to the clipboard by other programs are offered.
        /// </summary>
        public bool IsEnabled { get; set; }
    }
}
