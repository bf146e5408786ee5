/*
 * The top-level object that the UI binds to. It exposes the data model, the managers, the search
 * service, the clipboard, version information and the window commands as properties that raise
 * change notifications. The constructor creates only the commands, and Initialize must then be
 * called to build everything else in dependency order. Because each setter notifies, bindings made
 * before Initialize still pick up the new instances. Settings and Languages pass through to the
 * App and LocalizationManager instances.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using Calririx.Common;
using Calririx.CoordinateSystem2D;
using Calririx.CoordinateSystem2D.Layers;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.Properties;
using Calririx.GpxExplorer.UI;
using Calririx.GpxExplorer.ViewModel;
using Calririx.GpxExplorer.WPF;

namespace Calririx.GpxExplorer.Workspace
{
	public class Workspace : INotifyPropertyChanged
	{
		private DataModel data;
		/// <summary>
		/// Set only by Initialize; the other private-setter properties follow the same pattern.
		/// </summary>
		public DataModel Data
		{
			get { return this.data; }
			private set
			{
				this.data = value;
				this.OnPropertyChanged( "Data" );
			}
		}

		private AreaManager areaManager;
		public AreaManager AreaManager
		{
			get { return areaManager; }
			private set
			{
				areaManager = value;
				OnPropertyChanged( "AreaManager" );
			}
		}

		private DataManager dataManager;
		public DataManager DataManager
		{
			get { return this.dataManager; }
			private set
			{
				this.dataManager = value;
				this.OnPropertyChanged( "DataManager" );
			}
		}

		private ViewManager viewManager;
		public ViewManager ViewManager
		{
			get { return this.viewManager; }
			private set
			{
				this.viewManager = value;
				this.OnPropertyChanged( "ViewManager" );
			}
		}

		private MapManager mapManager;
		public MapManager MapManager
		{
			get { return mapManager; }
			private set
			{
				mapManager = value;
				OnPropertyChanged( "MapManager" );
			}
		}

		private DataView dataView;
		public DataView DataView
		{
			get { return this.dataView; }
			private set
			{
				this.dataView = value;
				this.OnPropertyChanged( "DataView" );
			}
		}

		private DataEditor editor;
		public DataEditor Editor
		{
			get { return editor; }
			private set
			{
				editor = value;
				OnPropertyChanged( "Editor" );
			}
		}

		private SearchService searchService;
		public SearchService SearchService
		{
			get { return this.searchService; }
			private set
			{
				this.searchService = value;
				this.OnPropertyChanged( "SearchService" );
			}
		}

		private VersionInfo versionInfo;
		public VersionInfo VersionInfo
		{
			get { return this.versionInfo; }
			private set 
			{
				this.versionInfo = value;
				this.OnPropertyChanged( "VersionInfo" );
			}
		}

		/// <summary>
		/// Unlike the other services, the clipboard has a public setter, so outside code can
		/// replace it and bindings are notified.
		/// </summary>
		private Clipboard clipboard;
		public Clipboard Clipboard
		{
			get { return clipboard; }
			set
			{
				clipboard = value;
				OnPropertyChanged( "Clipboard" );
			}
		}

		public IEnumerable<IsoLanguageName> Languages
		{
			get { return LocalizationManager.Instance.AvailableLanguages; }
		}

		#region Commands

		public GenericCommand ShowDebugWindowCommand { get; private set; }
		public GenericCommand ShowAboutWindowCommand { get; private set; }
		public GenericCommand ShowSettingsCommand { get; private set; }

		/// <summary>
		/// The commands are created in the constructor so that they exist before Initialize. Each
		/// one ignores its argument.
		/// </summary>
		private void CreateCommands()
		{
			this.ShowDebugWindowCommand = new GenericCommand( this.ShowDebugWindow );
			this.ShowAboutWindowCommand = new GenericCommand( this.ShowAboutWindow );
			this.ShowSettingsCommand = new GenericCommand( this.ShowSettings );
		}

		#endregion Commands

		private object selectedItem;
		public object SelectedItem
		{
			get { return this.selectedItem; }
			set
			{
				this.selectedItem = value;
				this.OnPropertyChanged( "SelectedItem" );
			}
		}

		#region Constructor

		/// <summary>
		/// Every property except the commands stays null until Initialize is called.
		/// </summary>
		public Workspace()
		{
			this.CreateCommands();
		}

		/// <summary>
		/// The order matters. Editor needs Data, and the area manager must exist before the editor
		/// is attached and before the data, view and map managers are built. SearchService must
		/// come before DataView and Clipboard. Each resource key must exist in the application's
		/// resources; a resource of the wrong type arrives as null.
		/// </summary>
		public void Initialize()
		{
			this.Data = new DataModel();
			Editor = new DataEditor( Data );
			this.AreaManager = new AreaManager(
			   this.FindResource<Area2D>( "Area2D" ),
			   this.FindResource<PointsLayer>( "PointsLayer" ),
			   this.FindResource<GraphLayer>( "RoutesLayer" ),
			   this.FindResource<GraphLayer>( "TracksLayer" ),
			   this.FindResource<PhotosLayer>( "PhotosLayer" ),
			   this.FindResource<MapLayer>( "MapLayer" ),
				this.FindResource<Grid>( "GridLayer" ),
				this.FindResource<PointsLayer>( "RoutePointsLayer" ),
				this.FindResource<PointsLayer>( "TrackPointsLayer" ),
				this.FindResource<PointsLayer>( "SearchResultsLayer" ) );
			// The field and the AreaManager property hold the same instance at this point.
			this.areaManager.SetEditor( this.Editor );
			this.DataManager = new DataManager( Data, AreaManager );
			this.ViewManager = new ViewManager( this.AreaManager.Area.View );
			this.MapManager = new MapManager( this.AreaManager, this.AreaManager.Area.View );
			this.SearchService = new SearchService( this.Data );
			this.DataView = new DataView( Data, SearchService, AreaManager, MapManager );
			this.Clipboard = new Clipboard( App.Instance.ClipboardWatcher, Data, SearchService );
			this.VersionInfo = new VersionInfo();
		}

		#endregion Constructor

		/// <summary>
		/// Each of these handlers opens a modal window and blocks until it closes.
		/// </summary>
		private void ShowDebugWindow( object arg )
		{
			ObjectViewer.ShowDialog( this );
		}

		private void ShowAboutWindow( object arg )
		{
			var about = new AboutWindow( VersionInfo );
			about.ShowDialog();
		}

		private void ShowSettings( object arg )
		{
			var settingsWindow = new SettingsWindow();
			settingsWindow.ShowDialog();
		}

		public Settings Settings
		{
			get { return App.Instance.Settings; }
		}

		#region Helpers

		/// <summary>
		/// Returns null when the resource is not assignable to T, for example a Grid requested as a
		/// PointsLayer. Application.FindResource itself throws when the key is missing.
		/// </summary>
		private T FindResource<T>( object key ) where T : class
		{
			var resource = Application.Current.FindResource( key );
			if( typeof( T ).IsAssignableFrom( resource.GetType() ) )
			{
				return resource as T;
			}
			else
			{
				return default( T );
			}
		}

		#endregion //Helpers

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnPropertyChanged( string propertyName )
		{
			if( this.PropertyChanged != null )
			{
				this.PropertyChanged( this, new PropertyChangedEventArgs( propertyName ) );
			}
		}

		#endregion
	}
}
