/*
 * Shift-clicking in any open window of the application lists the localized strings behind the
 * clicked element, for use in this tool. A timer re-scans Application.Current.Windows and hooks
 * PreviewMouseDown on each new window. A hooked click walks from the clicked element up the visual
 * tree and collects every binding whose source is LocalizationManager.Instance with an indexer
 * path. Results go into an observable list that the window reads through read-only views. Closing
 * the window saves localization changes, stops the timer and unhooks every tracked window.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace Calririx.GpxExplorer.Localization
{
    /// <summary>
    /// Interaction logic for LocalizationTool.xaml
    /// </summary>
    public partial class LocalizationTool : Window
    {
        public LocalizationTool()
        {
            // The read-only wrappers are views over windows and strings, so later changes to those
            // collections show through the Windows and Strings properties.
            windowsRO = new ReadOnlyObservableCollection<Window>(windows);
            stringsRO = new ReadOnlyObservableCollection<LocalizationString>(strings);
            
            InitializeComponent();
        }

        DispatcherTimer tmr = new DispatcherTimer();
        ObservableCollection<LocalizationString> strings = new ObservableCollection<LocalizationString>();
        ObservableCollection<Window> windows = new ObservableCollection<Window>();

        #region Window

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.Closing += new System.ComponentModel.CancelEventHandler(LocalizationTool_Closing);

            // Polling every 4 seconds picks up windows opened or closed after load.
            tmr.Interval = TimeSpan.FromSeconds(4);
            tmr.Tick += new EventHandler(tmr_Tick);
            tmr.Start();

            RefreshWindowsList();
        }

        void LocalizationTool_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            LocalizationManager.Instance.SaveChanges();

            tmr.Stop();

            // Unhooking stops tracked windows from sending shift-clicks to this closed tool.
            foreach (Window w in windows)
            {
                // A new delegate instance still removes the handler, because delegates compare
                // equal by target and method.
                w.PreviewMouseDown -= new MouseButtonEventHandler(w_MouseDown);
            }
        }

        void tmr_Tick(object sender, EventArgs e)
        {
            RefreshWindowsList();
        }

        /// <summary>
        /// The add pass checks Contains before hooking, so no window gets two handlers. The remove
        /// pass runs backwards so that removing an item does not shift the indexes still to be
        /// visited.
        /// </summary>
        void RefreshWindowsList()
        {
            // add
            foreach (Window w in Application.Current.Windows)
            {
                if (!windows.Contains(w))
                {
                    windows.Add(w);
                    w.PreviewMouseDown += new MouseButtonEventHandler(w_MouseDown);
                }
            }
            // remove
            for (int n = windows.Count - 1; n >= 0; n--)
            {
                Window w = windows[n];
                // The query keeps only entries equal to w, so this is true when w is no longer
                // among the application's open windows.
                if (!(from x in Application.Current.Windows.Cast<Window>() where x == w select x).Contains(w))
                {
                    w.PreviewMouseDown -= new MouseButtonEventHandler(w_MouseDown);
                    windows.Remove(w);
                }
            }
        }

        void w_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Only a shift-click is taken; marking it handled keeps the click from reaching the
            // control. Any exception from the search is discarded, including a failed cast of
            // OriginalSource.
            if ((Keyboard.IsKeyDown(Key.LeftShift)) || (Keyboard.IsKeyDown(Key.RightShift)))
            {
                e.Handled = true;
                try
                {
                    FindLocalizedStrings((DependencyObject)e.OriginalSource);
                }
                catch { }
            }
        }

        void FindLocalizedStrings(DependencyObject element)
        {
            // The list is rebuilt per click, holding bindings of the clicked element first and
            // then of each ancestor up to the root.
            strings.Clear();
            while (element != null)
            {
                BrowseElement(element);
                element = VisualTreeHelper.GetParent(element);
            }
        }

        void BrowseElement(DependencyObject element)
        {
            Type t = element.GetType();
            // This picks the public static fields, inherited ones included, whose type is
            // assignable from DependencyProperty, so each field should hold a registered property
            // to check for bindings.
            var fields = from f in t.GetFields(System.Reflection.BindingFlags.FlattenHierarchy | System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public)
                         where f.FieldType.IsAssignableFrom(typeof(DependencyProperty))
                         select f;
            foreach (var field in fields)
            {
                DependencyProperty prop = field.GetValue(element) as DependencyProperty;
                Binding b = BindingOperations.GetBinding(element, prop);
                if (!ProcessSimpleBinding(b, element))
                {
                    // This is reached only when the property has no qualifying simple binding;
                    // only the first inner binding of a MultiBinding is examined.
                    MultiBinding mb = BindingOperations.GetMultiBinding(element, prop);
                    if (mb != null)
                    {
                        Binding mbbinding = (Binding)(mb.Bindings[0]);
                        ProcessSimpleBinding(mbbinding, element);
                    }
                }
            }
        }

        bool ProcessSimpleBinding(Binding binding, DependencyObject element)
        {
            // A binding is taken only when its source is the manager and its path is an indexer
            // with a non-empty key. For example, "[OkButton]" has length 10 and gives Substring(1,
            // 8) = "OkButton"; "[]" is rejected by the length test.
            if (binding == null)
            {
                return false;
            }
            if (binding.Source != LocalizationManager.Instance)
            {
                return false;
            }
            string s = binding.Path.Path;
            if (!s.StartsWith("["))
            {
                return false;
            }
            if (!s.EndsWith("]"))
            {
                return false;
            }
            if (s.Length <= 2)
            {
                return false;
            }
            s = s.Substring(1, s.Length - 2);
            strings.Add(new LocalizationString(s, element));
            return true;
        }

        #endregion Window

        #region Bindings

        public INotifyCollectionChanged Strings
        {
            get
            {
                return stringsRO;
            }
        }
        ReadOnlyObservableCollection<LocalizationString> stringsRO;

        public INotifyCollectionChanged Windows
        {
            get
            {
                return windowsRO;
            }
        }
        ReadOnlyObservableCollection<Window> windowsRO;

        #endregion Bindings

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        private void Resume_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            // The button's DataContext is the LocalizationString of its row in the list.
            LocalizationString locstr = btn.DataContext as LocalizationString;
            locstr.Resume();
        }
    }
}
