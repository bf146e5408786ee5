/*
 * User-scoped settings stored through ApplicationSettingsBase, each property reading and writing
 * the indexer under its own name. Most getters, on finding no stored value, create a default and
 * store it back. The first read therefore fixes an instance or value that later reads share. The
 * Language setter also pushes the value to LocalizationManager. UpdateRequired returns true for a
 * missing value without storing it.
 */
using System;
using System.Configuration;
using System.ComponentModel;
using Calririx.GpxExplorer.Localization;
using System.Collections.ObjectModel;
using Calririx.Maps;

namespace Calririx.GpxExplorer.Workspace
{
	/// <summary>
	/// Třída obsahující nastavení, která jsou uložena v uživatelském configu
	/// </summary>
	public class Settings : ApplicationSettingsBase, INotifyPropertyChanged
	{
		/// <summary>
		/// The collection is stored as XML so its items persist between sessions.
		/// </summary>
		[UserScopedSetting]
		[SettingsSerializeAs( SettingsSerializeAs.Xml )]
		public ObservableCollection<CustomWebMapSource> CustomMapSources
		{
			get
			{
				// The new collection goes through the setter, so this same instance is returned on
				// later reads. Additions to it therefore land in the stored setting.
				if( this[ "CustomMapSources" ] == null )
				{
					this.CustomMapSources = new ObservableCollection<CustomWebMapSource>();
				}
				return ( ObservableCollection<CustomWebMapSource> )this[ "CustomMapSources" ];
			}
			set { this[ "CustomMapSources" ] = value; }
		}

		[UserScopedSetting]
		[SettingsSerializeAs( SettingsSerializeAs.Xml )]
		public ObservableCollection<CustomExternalApplication> CustomExternalApplications
		{
			get
			{
				if( this[ "CustomExternalApplications" ] == null )
				{
					this.CustomExternalApplications = new ObservableCollection<CustomExternalApplication>();
				}
				return ( ObservableCollection<CustomExternalApplication> )this[ "CustomExternalApplications" ];
			}
			set { this[ "CustomExternalApplications" ] = value; }
		}

		/// <summary>
		/// Has no fallback, so the getter returns null when nothing was stored.
		/// </summary>
		[UserScopedSetting]
		public string SelectedMapSource
		{
			get { return ( string )this[ "SelectedMapSource" ]; }
			set { this[ "SelectedMapSource" ] = value; }
		}

		[UserScopedSettingAttribute]
		public SearchConfiguration SearchConfiguration
		{
			get
			{
				// A null value is replaced by a new SearchConfiguration that is stored and then
				// shared. The style and clipboard getters below follow the same rule.
				if( this[ "SearchConfiguration" ] == null )
				{
					this.SearchConfiguration = new SearchConfiguration();
				}
				return ( SearchConfiguration )this[ "SearchConfiguration" ];
			}
			set
			{
				this[ "SearchConfiguration" ] = value;
			}
		}

		[UserScopedSettingAttribute]
		public WaypointStyle WaypointStyle
		{
			get
			{
				if( this[ "WaypointStyle" ] == null )
				{
					this.WaypointStyle = new WaypointStyle();
				}
				return ( WaypointStyle )this[ "WaypointStyle" ];
			}
			set { this[ "WaypointStyle" ] = value; }
		}

		[UserScopedSettingAttribute]
		public RoutePointStyle RoutePointStyle
		{
			get
			{
				if( this[ "RoutePointStyle" ] == null )
				{
					this.RoutePointStyle = new RoutePointStyle();
				}
				return ( RoutePointStyle )this[ "RoutePointStyle" ];
			}
			set { this[ "RoutePointStyle" ] = value; }
		}

		[UserScopedSettingAttribute]
		public TrackPointStyle TrackPointStyle
		{
			get
			{
				if( this[ "TrackPointStyle" ] == null )
				{
					this.TrackPointStyle = new TrackPointStyle();
				}
				return ( TrackPointStyle )this[ "TrackPointStyle" ];
			}
			set { this[ "TrackPointStyle" ] = value; }
		}

		[UserScopedSettingAttribute]
		public SearchPointStyle SearchPointStyle
		{
			get
			{
				if( this[ "SearchPointStyle" ] == null )
				{
					this.SearchPointStyle = new SearchPointStyle();
				}
				return ( SearchPointStyle )this[ "SearchPointStyle" ];
			}
			set { this[ "SearchPointStyle" ] = value; }
		}

		[UserScopedSettingAttribute]
		public ClipboardSettings ClipboardSettings
		{
			get
			{
				if( this[ "ClipboardSettings" ] == null )
				{
					this.ClipboardSettings = new ClipboardSettings();
				}
				return ( ClipboardSettings )this[ "ClipboardSettings" ];
			}
			set { this[ "ClipboardSettings" ] = value; }
		}

		[UserScopedSettingAttribute]
		public IsoLanguageName Language
		{
			get
			{
				// This writes to the indexer directly, bypassing the setter, so
				// LocalizationManager is not updated on this path.
				if( this[ "Language" ] == null )
				{
					this[ "Language" ] = default( IsoLanguageName );
				}
				return ( IsoLanguageName )this[ "Language" ];
			}
			set
			{
				// LocalizationManager is updated before the value is stored, so the UI language
				// changes as soon as the setting is assigned.
				LocalizationManager.Instance.Language = value;
				this[ "Language" ] = value;
			}
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "Offline" )]
		public NetworkMode NetworkMode
		{
			get
			{
				// The fallback matches the declared default string "Offline", which is parsed into
				// NetworkMode.
				if( this[ "NetworkMode" ] == null )
				{
					this.NetworkMode = NetworkMode.Offline;
				}
				return ( NetworkMode )this[ "NetworkMode" ];
			}
			set { this[ "NetworkMode" ] = value; }
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "True" )]
		public bool RoutePointsMultipleSelectionMode
		{
			get
			{
				// The fallback true matches DefaultSettingValue. The other boolean getters below
				// repeat this.
				if( this[ "RoutePointsMultipleSelectionMode" ] == null )
				{
					this.RoutePointsMultipleSelectionMode = true;
				}
				return ( bool )this[ "RoutePointsMultipleSelectionMode" ];
			}
			set { this[ "RoutePointsMultipleSelectionMode" ] = value; }
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "True" )]
		public bool TrackPointsMultipleSelectionMode
		{
			get
			{
				if( this[ "TrackPointsMultipleSelectionMode" ] == null )
				{
					this.TrackPointsMultipleSelectionMode = true;
				}
				return ( bool )this[ "TrackPointsMultipleSelectionMode" ];
			}
			set { this[ "TrackPointsMultipleSelectionMode" ] = value; }
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "True" )]
		public bool AutoCheckForNewVersion
		{
			get
			{
				if( this[ "AutoCheckForNewVersion" ] == null )
				{
					this.AutoCheckForNewVersion = true;
				}
				return ( bool )this[ "AutoCheckForNewVersion" ];
			}
			set { this[ "AutoCheckForNewVersion" ] = value; }
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "True" )]
		public bool AskBeforeCheckForNewVersion
		{
			get
			{
				if( this[ "AskBeforeCheckForNewVersion" ] == null )
				{
					this.AskBeforeCheckForNewVersion = true;
				}
				return ( bool )this[ "AskBeforeCheckForNewVersion" ];
			}
			set { this[ "AskBeforeCheckForNewVersion" ] = value; }
		}

		[UserScopedSettingAttribute]
		public DateTime LastCheckForNewVersion
		{
			get
			{
				// default(DateTime) means no check has been recorded. The first read stores the
				// current local time, so the interval until the next check starts from that first
				// read.
				if( ( DateTime )this[ "LastCheckForNewVersion" ] == default( DateTime ) )
				{
					this.LastCheckForNewVersion = DateTime.Now;
				}
				return ( DateTime )this[ "LastCheckForNewVersion" ];
			}
			set { this[ "LastCheckForNewVersion" ] = value; }
		}

		[UserScopedSettingAttribute]
		[DefaultSettingValue( "True" )]
		public bool UpdateRequired
		{
			get
			{
				// Unlike the other getters, a missing value gives true without storing it, so each
				// read repeats this fallback.
				if( this[ "UpdateRequired" ] == null )
				{
					return true;
				}
				return ( bool )this[ "UpdateRequired" ];
			}
			set { this[ "UpdateRequired" ] = value; }
		}
	}
}
