/*
 * Checks for a newer program version when the window loads. A thread-pool thread downloads a text
 * from the NewVersionCheckUrl app setting and finds name="value" attributes with a regular
 * expression. It compares the LastVersion value with the running version and turns Message values
 * into colored lines. Every state change goes back through Invoke, which posts to the
 * SynchronizationContext captured on load; the flags then show the outcome, with InProgress
 * cleared at the end.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
namespace Calririx.GpxExplorer.UI
{
	public partial class CheckNewVersionWindow : Window, INotifyPropertyChanged
	{
		private const string pattern = "([a-zA-Z0-9]+)(:([a-zA-Z0-9\\._]+))*=\"([^\"]*)\"";
		private SynchronizationContext context;
		/// <summary>
		/// Starts true so the window reports progress from the moment it opens.
		/// </summary>
		private bool inProgress = true;
		private bool newVersionAvailable;
		private bool newVersionUnavailable;
		private bool failed;
		private string newerVersion;
		private ObservableCollection<Tuple<string, Brush>> messages = new ObservableCollection<Tuple<string, Brush>>();
		public bool InProgress
		{
			get
			{
				return this.inProgress;
			}
			set
			{
				this.inProgress = value;
				this.OnPropertyChanged("InProgress");
			}
		}
		public bool NewVersionAvailable
		{
			get
			{
				return this.newVersionAvailable;
			}
			private set
			{
				this.newVersionAvailable = value;
				this.OnPropertyChanged("NewVersionAvailable");
			}
		}
		public bool NewVersionUnavailable
		{
			get
			{
				return this.newVersionUnavailable;
			}
			private set
			{
				this.newVersionUnavailable = value;
				this.OnPropertyChanged("NewVersionUnavailable");
			}
		}
		public bool Failed
		{
			get
			{
				return this.failed;
			}
			private set
			{
				this.failed = value;
				this.OnPropertyChanged("Failed");
			}
		}
		public string NewerVersion
		{
			get
			{
				return this.newerVersion;
			}
			private set
			{
				this.newerVersion = value;
				this.OnPropertyChanged("NewerVersion");
			}
		}
		public ObservableCollection<Tuple<string, Brush>> Messages
		{
			get
			{
				return this.messages;
			}
			private set
			{
				this.messages = value;
				this.OnPropertyChanged("Messages");
			}
		}
		public CheckNewVersionWindow()
		{
			base.Loaded += new RoutedEventHandler(this.CheckNewVersionWindow_Loaded);
			this.InitializeComponent();
		}
		private void CheckNewVersionWindow_Loaded(object sender, RoutedEventArgs e)
		{
			// Captured here on the UI thread, before the background work starts, so that Invoke
			// can post back to it.
			this.context = SynchronizationContext.Current;
			ThreadPool.QueueUserWorkItem(delegate
			{
				this.CheckNewVersion();
			});
		}
		private void CheckNewVersion()
		{
			// Download errors, a malformed LastVersion and any other exception end as Failed;
			// InProgress is cleared afterwards in both cases.
			try
			{
				string html = this.DownloadInfo();
				this.ReadInfo(html);
			}
			catch
			{
				this.Invoke(delegate
				{
					this.Failed = true;
				});
			}
			this.Invoke(delegate
			{
				this.InProgress = false;
			});
		}
		private void ReadInfo(string html)
		{
			this.Invoke(delegate
			{
				this.Messages.Clear();
			});
			Regex regex = new Regex(pattern);
			bool lastVersionFound = false;
			// Names other than LastVersion and Message are ignored. If LastVersion appears twice,
			// both are processed and the later one's updates are posted last.
			foreach (Match match in regex.Matches(html))
			{
				if (match.Groups[1].Value == "LastVersion")
				{
					this.ProcessLastVersion(match.Groups[4].Value);
					lastVersionFound = true;
				}
				else
				{
					if (match.Groups[1].Value == "Message")
					{
						this.ProcessMessage(match.Groups[3].Value, match.Groups[4].Value);
					}
				}
			}
			// Any messages found are still shown when no LastVersion is present.
			if (!lastVersionFound)
			{
				this.Invoke(delegate
				{
					this.Failed = true;
				});
			}
		}
		private void ProcessLastVersion(string value)
		{
			Version version = Version.Parse(value);
			Version currentVersion = App.Instance.Workspace.VersionInfo.Version;
			if (version > currentVersion)
			{
				this.Invoke(delegate
				{
					this.NewVersionAvailable = true;
				});
				this.Invoke(delegate
				{
					this.NewVersionUnavailable = false;
				});
			}
			else
			{
				this.Invoke(delegate
				{
					this.NewVersionAvailable = false;
				});
				this.Invoke(delegate
				{
					this.NewVersionUnavailable = true;
				});
			}
			this.Invoke(delegate
			{
				this.NewerVersion = version.ToString();
			});
		}
		private void ProcessMessage(string arg, string value)
		{
			Version version;
			// A suffix that parses as a version limits the message to that exact running version,
			// so Message:1.2="x" is skipped for 1.2.0.0. A missing or non-version suffix shows the
			// message to everyone.
			if (Version.TryParse(arg, out version))
			{
				Version currentVersion = App.Instance.Workspace.VersionInfo.Version;
				if (version != currentVersion)
				{
					return;
				}
			}
			value = value.Replace("{NewLine}", Environment.NewLine);
			Color c;
			// Only the first marker found in this order is removed and applied, so "{Red}{Blue}Hi"
			// becomes red "{Blue}Hi"; with no marker the text is black.
			if (value.Contains("{Red}"))
			{
				c = Colors.Red;
				value = value.Replace("{Red}", string.Empty);
			}
			else
			{
				if (value.Contains("{Green}"))
				{
					c = Colors.Green;
					value = value.Replace("{Green}", string.Empty);
				}
				else
				{
					if (value.Contains("{Blue}"))
					{
						c = Colors.Blue;
						value = value.Replace("{Blue}", string.Empty);
					}
					else
					{
						if (value.Contains("{Orange}"))
						{
							c = Colors.Orange;
							value = value.Replace("{Orange}", string.Empty);
						}
						else
						{
							if (value.Contains("{Gold}"))
							{
								c = Colors.Gold;
								value = value.Replace("{Gold}", string.Empty);
							}
							else
							{
								if (value.Contains("{Black}"))
								{
									c = Colors.Black;
									value = value.Replace("{Black}", string.Empty);
								}
								else
								{
									c = Colors.Black;
								}
							}
						}
					}
				}
			}
			this.Invoke(delegate
			{
				this.Messages.Add(new Tuple<string, Brush>(value, new SolidColorBrush(c)));
			});
		}
		private string DownloadInfo()
		{
			WebClient webClient = new WebClient();
			webClient.Encoding = Encoding.UTF8;
			string text = webClient.DownloadString(System.Configuration.ConfigurationManager.AppSettings["NewVersionCheckUrl"]);
			// Entities are decoded before the pattern runs, so the pattern sees the plain text.
			text = WebUtility.HtmlDecode(text);
			return text;
		}
		private void Invoke(Action action)
		{
			// Without a captured context the action runs at once on the calling thread; otherwise
			// Post queues it and returns without waiting.
			if (this.context == null)
			{
				action();
				return;
			}
			this.context.Post(delegate
			{
				action();
			}, null);
		}
		public event PropertyChangedEventHandler PropertyChanged;
		private void OnPropertyChanged(string propertyName)
		{
			if (this.PropertyChanged != null)
			{
				this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
			}
		}
		private void Button_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
	}
}
