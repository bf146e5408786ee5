using System.ComponentModel;
using System.Windows;

namespace Calririx.GpxExplorer.Localization
{
    /// <summary>
    /// One localized text found on an element by the LocalizationTool: its key, its text (editable) and the element showing it.
    /// </summary>
    public class LocalizationString : INotifyPropertyChanged
    {
        public LocalizationString(string key, DependencyObject element)
        {
            Key = key;
            Element = element;
        }

        public string Key { get; private set; }

        public DependencyObject Element { get; private set; }

        /// <summary>
        /// Reads through the manager, so an override shows in place of the file text. Setting the
        /// value stores an override.
        /// </summary>
        public string Value
        {
            get { return LocalizationManager.Instance.GetString(Key); }
            set
            {
                LocalizationManager.Instance.Update(Key, value);
                OnPropertyChanged("Value");
            }
        }

        /// <summary>
        /// Drops the translator's change and shows the text from the localization file again.
        /// </summary>
        public void Resume()
        {
            LocalizationManager.Instance.Resume(Key);
            OnPropertyChanged("Value");
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
