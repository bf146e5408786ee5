/*
 * Pairs a fixed object with checked and selected flags for list binding, raising PropertyChanged
 * whenever either flag is assigned. The event fires on every set, even when the value does not
 * change, so bound views also refresh on redundant assignments.
 */
using System;
using System.ComponentModel;

namespace Calririx.Common
{
    public class CheckListItem<T> : INotifyPropertyChanged
    {
        private T obj;
        private bool isChecked;
        private bool isSelected;

        public CheckListItem(T obj, bool isChecked)
        {
            this.obj = obj;
            // Going through the property raises PropertyChanged, though no handler can be attached
            // yet during construction.
            IsChecked = isChecked;
        }

        public T Object
        {
            get { return obj; }
        }

        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
                OnPropertyChanged("IsChecked");
            }
        }

        public bool IsSelected
        {
            get
            {
                return isSelected;
            }

            set
            {
                isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
