/*
 * Reads the running assembly's version and derives a build date from it, and exposes a command
 * that opens the new-version window. Construction may also run an automatic check. The check runs
 * only when settings enable it and more days than NewVersionCheckPeriod have passed since the last
 * recorded check. It may ask the user first, and it records the check time whether or not the
 * window was opened.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Text;
using Calririx.GpxExplorer.Localization;
using Calririx.GpxExplorer.UI;

namespace Calririx.GpxExplorer.Workspace
{
  public class VersionInfo : INotifyPropertyChanged
  {
    private Version version;
    private DateTime date;

    public VersionInfo()
    {
      ReadVersionInfo();
      CreateCommands();

      if (App.Instance.Settings.AutoCheckForNewVersion)
      {
        // The comparison is strict: with a period of 50, exactly 50 days do not trigger a check.
        TimeSpan t = DateTime.Now - App.Instance.Settings.LastCheckForNewVersion;
        if (t.TotalDays > NewVersionCheckPeriod)
        {
          DoAutoCheck();
        }
      }
    }

    private void DoAutoCheck()
    {
      if (App.Instance.Settings.AskBeforeCheckForNewVersion)
      {
        int? result = UserMessages.Question(LocalizationManager.Instance.GetString("questionDoCheckForNewVersion"),
            new string[] { 
              LocalizationManager.Instance.GetString("yes"),
              LocalizationManager.Instance.GetString("no"),
            });

        // Index 0 is the first option offered; a declined or dismissed question skips the window.
        if (result == 0)
        {
          CheckNewVersion();
        }
      }
      else
      {
        CheckNewVersion();
      }

      // Stored even when the user declines, so the question is not asked again until the period
      // passes once more.
      App.Instance.Settings.LastCheckForNewVersion = DateTime.Now;
    }

    private void ReadVersionInfo()
    {
      AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();
      Version version = assemblyName.Version;
      Version = version;
      // The build number counts days from a fixed base date, so build 100 gives the day 100 days
      // after that date.
      Date = new DateTime(2000, 1, 1).AddDays(version.Build);
    }

    public bool IsBeta
    {
			get
			{
				// Fixed value; no version data is consulted.
				return true;
			}
    }

    public Version Version
    {
      get
      {
        return version;
      }
      private set
      {
        version = value;
        OnPropertyChanged("Version");
      }
    }

    public DateTime Date
    {
      get
      {
        return date;
      }
      private set
      {
        date = value;
        OnPropertyChanged("Date");
      }
    }

    public int NewVersionCheckPeriod
    {
      get
      {
        // Reads the configuration on every access rather than caching it.
        return ReadNewVersionCheckPeriod();
      }
    }

    private int ReadNewVersionCheckPeriod()
    {
      const int DefaultPeriod = 50;
      string val = System.Configuration.ConfigurationManager.AppSettings["NewVersionCheckPeriod"];
      if (string.IsNullOrEmpty(val))
      {
        return DefaultPeriod;
      }

      int result;
      // Non-numeric, zero and negative values fall back to the default: "30" gives 30, while "abc"
      // or "0" gives 50.
      if (int.TryParse(val, out result))
      {
        if (result > 0)
        {
          return result;
        }
      }

      return DefaultPeriod;
    }

    private void CreateCommands()
    {
      CheckNewVersionCommand = new Common.GenericCommand((o) => CheckNewVersion());
    }

    public Common.GenericCommand CheckNewVersionCommand { get; private set; }

    private void CheckNewVersion()
    {
      CheckNewVersionWindow win = new CheckNewVersionWindow();
      // Show opens the window modelessly, so this call returns at once.
      win.Show();
    }

    public string DataDirectory
    {
      get
      {
        // Requires a value stored under the DataDirectory key; with none, GetData returns null and
        // the ToString call throws.
        return AppDomain.CurrentDomain.GetData("DataDirectory").ToString();
      }
    }

    #region INotifyPropertyChanged Members

    public event PropertyChangedEventHandler PropertyChanged;

    private void OnPropertyChanged(string propertyName)
    {
      if (PropertyChanged != null)
      {
				PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
      }
    }

    #endregion
  }

}
