/*
 * Counts downloads, failures and bytes for each host in an observable collection. The
 * synchronization context current at construction is captured, and every change is posted to it.
 * Without such a context, changes run immediately under a lock on Hosts. HostUsage raises
 * PropertyChanged on each assignment.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Calririx.Maps
{
    /// <summary>
    /// Statistika stahování po serverech: počet stažení, neúspěchů a přenesených bajtů.
    /// Změny se provádějí v kontextu vlákna, které loggeru vytvořilo (UI).
    /// </summary>
    public class UsageLogger : IDownloadLogger
    {
        public UsageLogger()
        {
            context = SynchronizationContext.Current;
            Hosts = new ObservableCollection<HostUsage>();
        }

        public ObservableCollection<HostUsage> Hosts { get; private set; }

        public void LogDownload(Uri uri, long bytesCount, TimeSpan time)
        {
            // Bytes are keyed by the URI's host, while completions are keyed by the domain string
            // the caller passes in.
            Run(() => GetHost(uri.Host).Bytes += bytesCount);
        }

        public void LogDownloadCompleted(string domain, bool success)
        {
            Run(() =>
            {
                HostUsage host = GetHost(domain);
                if (success)
                    host.Downloads++;
                else
                    host.Failures++;
            });
        }

        private void Run(Action action)
        {
            // Posted changes run later on the captured context, so the counts do not reflect them
            // yet when the method returns.
            if (context != null)
                context.Post(state => action(), null);
            else
                lock (Hosts)
                    action();
        }

        private HostUsage GetHost(string name)
        {
            // A linear search with exact, case-sensitive string comparison. A host name is added
            // the first time it is logged.
            HostUsage host = Hosts.FirstOrDefault(h => h.Host == name);
            if (host == null)
            {
                host = new HostUsage(name);
                Hosts.Add(host);
            }
            return host;
        }

        private readonly SynchronizationContext context;
    }

    public class HostUsage : INotifyPropertyChanged
    {
        public HostUsage(string host)
        {
            this.Host = host;
        }

        public string Host { get; private set; }

        public int Downloads
        {
            get { return downloads; }
            // The event is raised even when the value is unchanged.
            set { downloads = value; OnPropertyChanged("Downloads"); }
        }

        public int Failures
        {
            get { return failures; }
            set { failures = value; OnPropertyChanged("Failures"); }
        }

        public long Bytes
        {
            get { return bytes; }
            set { bytes = value; OnPropertyChanged("Bytes"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        private int downloads;
        private int failures;
        private long bytes;
    }
}
