using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Runtime.InteropServices;
using Calririx.Common;

namespace Calririx.GpxExplorer.Workspace
{
    /// <summary>
    /// The program's side of the system clipboard: copies texts, and offers coordinates and times that other programs
    /// put into the clipboard as items the user can apply to the data (create a waypoint, search).
    /// </summary>
    public class Clipboard
    {
        private DataModel data;
        private SearchService searchService;
        private string ownText;

        public Clipboard(ClipboardWatcher watcher, DataModel data, SearchService searchService)
        {
            this.data = data;
            this.searchService = searchService;
            Items = new ObservableCollection<ItemFromClipboard>();
            ExecuteCommand = new GenericCommand(o => Execute(o as ItemFromClipboard));
            RemoveCommand = new GenericCommand(o => Items.Remove(o as ItemFromClipboard));
            watcher.ClipboardChanged += watcher_ClipboardChanged;
        }

        /// <summary>
        /// Items found in the clipboard, the newest first.
        /// </summary>
        public ObservableCollection<ItemFromClipboard> Items { get; private set; }

        public GenericCommand ExecuteCommand { get; private set; }
        public GenericCommand RemoveCommand { get; private set; }

        /// <summary>
        /// Puts the text into the system clipboard; it is not offered back as an item.
        /// </summary>
        public void SetText(string text)
        {
            // Kept trimmed because the watcher trims the clipboard text before comparing it with
            // this. Without that, the program's own copy would come back as an item. The text must
            // not be null.
            ownText = text.Trim();
            System.Windows.Clipboard.SetText(text);
        }

        private void Execute(ItemFromClipboard item)
        {
            if (item == null)
                return;

            item.Execute(data, searchService);
            // The item is removed only after Execute returns, so it stays in the list if Execute
            // throws.
            Items.Remove(item);
        }

        private void watcher_ClipboardChanged(object sender, EventArgs e)
        {
            // The setting is read on every change, so turning it off takes effect at once while
            // the watcher stays registered.
            if (!App.Instance.Settings.ClipboardSettings.IsEnabled)
                return;

            string text;
            try
            {
                if (!System.Windows.Clipboard.ContainsText())
                    return;
                text = System.Windows.Clipboard.GetText().Trim();
            }
            catch (ExternalException)
            {
                return; // the clipboard is held by another program
            }

            // Empty text and the program's own last copy are not offered.
            if (text.Length == 0 || text == ownText)
                return;

            GpsCoordinates coordinates;
            DateTime dateTime;
            // Coordinates are tried before a time. Text that parses as neither is dropped.
            // Inserting at 0 keeps the newest item first.
            if (GpsCoordinates.TryParse(text, out coordinates))
                Items.Insert(0, new CoordinatesFromClipboard(coordinates, text));
            else if (DateTime.TryParse(text, CultureInfo.CurrentCulture, DateTimeStyles.None, out dateTime))
                Items.Insert(0, new DateTimeFromClipboard(dateTime));
        }
    }
}
