/*
 * Runs the WPF application and holds the objects shared by the rest of the program: the workspace,
 * the settings and the clipboard watcher. Other code reaches them through the static Instance
 * property. Startup sets the UI culture, installs the crash handler, loads and upgrades settings,
 * and applies the localization. MainWindowLoaded must then be called once the main window exists,
 * because the clipboard watcher needs that window. Exit saves settings, unregisters the watcher
 * and removes old temporary files.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Calririx.Common;
using Calririx.GpxExplorer.UI;
using System.Windows.Threading;
using System.Runtime.ExceptionServices;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.Data;
using System.IO;
using Calririx.GpxExplorer.Workspace;
using Calririx.GpxExplorer.Localization;
using System.Globalization;
using System.Security.Permissions;
using System.Security.AccessControl;
using System.Windows.Resources;
using System.Windows.Markup;

namespace Calririx.GpxExplorer
{
    /// <summary>
    /// Interakční logika pro App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// The workspace object exists from construction, but its Initialize call waits for
        /// MainWindowLoaded.
        /// </summary>
        private Workspace.Workspace workspace = new Workspace.Workspace();

        public App()
        {
            // Stored in the constructor, so Instance works as soon as the application object
            // exists, before OnStartup runs.
            instance = this;
        }

        public Workspace.Workspace Workspace
        {
            get { return workspace; }
        }

        Settings settings;

        public Settings Settings
        {
            get { return settings; }
        }

        ClipboardWatcher clipboardWatcher;

        public ClipboardWatcher ClipboardWatcher
        {
            get { return clipboardWatcher; }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // Must run before any element is created, and only once, because WPF throws if
            // metadata for the same type is overridden a second time.
            SpecifyCulture();

            // Exceptions on the UI thread go to an error window instead of ending the process.
            DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            // Sets the value substituted for |DataDirectory| in connection strings, pointing it at
            // the machine-wide application data folder.
            AppDomain.CurrentDomain.SetData(
                "DataDirectory", 
                Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData)
                );

            settings = new Settings();
            // When UpdateRequired is set, values from a previous settings store are carried over
            // once, and the flag is cleared so the next start skips this step.
            if (settings.UpdateRequired)
            {
                settings.Upgrade();
                settings.UpdateRequired = false;
            }

            LoadLocalization();
            base.OnStartup(e);
        }

        private void LoadLocalization()
        {
            LocalizationManager.Instance.SetProvider(
                new XmlLocalizationDataProvider(new Uri("pack://application:,,,/GpxExplorer;component"))
                );

            // If no valid language is stored, for example on first run, the manager's current
            // language is copied back into settings so it is saved on exit.
            if (settings.Language.IsValid)
            {
                LocalizationManager.Instance.Language = settings.Language;
            }
            else
            {
                settings.Language = LocalizationManager.Instance.Language;
            }
        }

        private void SpecifyCulture()
        {
            // By default WPF formats bound numbers and dates as en-US; this makes every
            // FrameworkElement use the current culture's tag instead.
            FrameworkElement.LanguageProperty.OverrideMetadata(
                typeof(FrameworkElement),
                new FrameworkPropertyMetadata(XmlLanguage.GetLanguage(System.Globalization.CultureInfo.CurrentCulture.IetfLanguageTag))
                );
        }

        public void MainWindowLoaded()
        {
            // clipboardWatcher is only assigned here, so OnExit's Unregister call expects this
            // method to have run.
            clipboardWatcher = new ClipboardWatcher(this.MainWindow);
            clipboardWatcher.Register();
            workspace.Initialize();
        }

        protected override void OnExit(ExitEventArgs e)
        {
            settings.Save();
            clipboardWatcher.Unregister();

            // smaže dočasné soubory staré více než 10 dní
            ClearTempFiles();

            base.OnExit(e);
        }

        private void ClearTempFiles()
        {
            DirectoryInfo di = new DirectoryInfo(System.IO.Path.GetTempPath());
            foreach (FileInfo file in di.GetFiles())
            {
                // Only files with the program's prefix, matched case-insensitively, are touched in
                // the shared temp folder.
                if (file.Name.StartsWith("GpxExplorerTMP", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Compared against last access: a file last read 11 days ago is deleted, one
                    // read 9 days ago is kept.
                    if (file.LastAccessTime.AddDays(10) < DateTime.Now)
                    {
                        try
                        {
                            file.Delete();
                        }
                        catch (IOException)
                        {
                            // still open in another program; deleted at a later exit
                        }
                    }
                }
            }
        }

        static App instance;
        public static App Instance
        {
            get { return App.instance; }
        }

        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ExceptionWindow ew = new ExceptionWindow(e);
            ew.Show();
            // Marking the exception handled keeps the application running after the error window
            // opens.
            e.Handled = true;
        }

        private void CurrentDomain_FirstChanceException(object sender, FirstChanceExceptionEventArgs e)
        {

        }
    }
}
