using Calririx.Maps.Downloader;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Calririx.Maps.Downloader
{
    /// <summary>
    /// Plánovač stahování souborů. Zajišťuje výběr nejvhodnější úlohy na základě priority a omezení z OverloadProtection.
    /// </summary>
    public class DownloadScheduler
    {
        //===================
        //TASK PROPERTIES
        AutoResetEvent syncEvent = new AutoResetEvent(false);
        /// <summary>
        /// True while a downloader sits in GetNextTask. AddTask and the Remove methods re-pick the
        /// next task only then.
        /// </summary>
        volatile bool downloaderWaiting = false;
        PriorityQueue<TaskUpdaterPair> tasks = new PriorityQueue<TaskUpdaterPair>();
        /// <summary>
        /// The candidate the waiting downloader will take when it is signalled.
        /// </summary>
        volatile TaskUpdaterPair nextTask;
        /// <summary>
        /// lck serialises GetNextTask callers, so only one downloader waits at a time. The tasks
        /// lock guards the queue and nextTask.
        /// </summary>
        object lck = new object();
        //===================
        //TIMER PROPERTIES
        MultiTimer multiTimer;
        IOverloadProtection overloadProtection;
        ScheduledAction startDownloadAction;
        /// <summary>
        /// Vytvoří novou instanci DownloadScheduler
        /// </summary>
        /// <param name="overloadProtection">Objekt zajišťující omezení</param>
        /// <param name="multiTimer">Časovač</param>
        public DownloadScheduler(IOverloadProtection overloadProtection, MultiTimer multiTimer)
        {
            this.multiTimer = multiTimer;
            this.overloadProtection = overloadProtection;
            startDownloadAction = new ScheduledAction(new Action(StartDownload), null);
        }

        /// <summary>
        /// Přidá úkol pro stažení.
        /// </summary>
        /// <param name="task">Úkol pro stažení</param>
        /// <param name="updater">Nástroj pro aktualizací informací o úkolu</param>
        public void AddTask(DownloadTask task, DownloadTaskUpdater updater)
        {
            lock (tasks)
            {
                if (task == null) throw new ArgumentNullException();
                // The priority enum is cast to int. The queue serves the highest value first.
                tasks.Enqueue((int)task.Priority, new TaskUpdaterPair(task, updater));
                if (downloaderWaiting)
                {
                    // Re-picks only when there is no candidate yet or the new task outranks it.
                    if ((nextTask == null) || (nextTask.Task.Priority < task.Priority))
                        FindNextTask();
                }
            }

        }

        /// <summary>
        /// Vyvolá se ze Downloaderu. Blokuje vlákno dokud není připraven další úkol.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<TaskUpdaterPair> GetNextTask()
        {
            IEnumerable<TaskUpdaterPair> ret;
            lock (lck)
            {
                lock (tasks)
                {
                    FindNextTask();
                    downloaderWaiting = true;
                }
                // Waits outside the tasks lock, so AddTask and the Remove methods can run and
                // change the candidate meanwhile. The AutoResetEvent releases one wait per Set.
                syncEvent.WaitOne();
                lock (tasks)
                {
                    DownloadTask toDownload = nextTask.Task;
                    // Every queued task with the same Uri is served by this one download. Example:
                    // three tasks for one URI give one request and three updaters. ToList copies
                    // them first, because RemoveWhere below changes the queue being enumerated.
                    ret = tasks
                        .Where(t => t.Task.Uri == toDownload.Uri)
                        .ToList();

                    tasks.RemoveWhere(o => o.Task.Uri == toDownload.Uri);
                    nextTask = null;
                    downloaderWaiting = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// Vypočte omezení na základně staženého objemu dat.
        /// </summary>
        /// <param name="downloadedData"></param>
        /// <returns></returns>
        public TimeSpan GetSpeedRestriction(long downloadedData)
        {
            // Without overload protection there is no delay.
            if (overloadProtection != null)
                return overloadProtection.GetSpeedRestriction(downloadedData);
            return TimeSpan.Zero;
        }

        /// <summary>
        /// Odebere úlohu stažení. Pokud byla úloha odebrána před jejím stažením, nebude nikdy stažena.
        /// </summary>
        /// <param name="task">Úloha která se má odebrat.</param>
        public void RemoveTask(DownloadTask task)
        {
            if (task == null) throw new ArgumentNullException();

            lock (tasks)
            {
                // Matches by reference only. Other tasks with the same Uri stay queued.
                tasks.RemoveWhere(o => ReferenceEquals(o.Task, task));
                // Re-picks only when the removed task was the pending candidate.
                if ((nextTask != null) && (downloaderWaiting) && ReferenceEquals(nextTask.Task, task))
                FindNextTask();
            }
        }

        /// <summary>
        /// Odebere všechny úlohy stažení, jejichž Tag je znám referencí (ReferenceEquals) shodný s parametrem.
        /// </summary>
        /// <param name="tag">Tag</param>
        public void RemoveWithTag(object tag)
        {
            if (tag == null) throw new ArgumentNullException();

            lock (tasks)
            {
                tasks.RemoveWhere(o => ReferenceEquals(tag, o.Task.Tag));
                if (downloaderWaiting)
                    FindNextTask();
            }
        }

        #region Task

        /// <summary>
        /// Najde další úkol. Pokud bude downloader čekat na úkol, odešle signál.
        /// Pokud z overload protection dostane deadtime, spustí timer a odešle signál pokud timer vyprší.
        /// </summary>
        private void FindNextTask()
        {
            //=== pokud není žádný task k dispozici nelze vybrat ničího dalšího ===
            if (tasks.Count == 0) return;

            //=== Zjistí, zda je k dispozici úkol nejvyšší prority ===
            TaskUpdaterPair possibleTask = tasks.Peek();
            // Callers must hold the tasks lock. An empty queue returns above and leaves nextTask
            // unchanged.
            if (possibleTask == null)
            {
                nextTask = null;
                return;
            }

            //=== pokud není overload protection dostupná, pošle signál a skončí ===
            if (overloadProtection == null)
            {
                // Without overload protection the downloader is released at once.
                syncEvent.Set();
                nextTask = possibleTask;
                return;
            }

            //=== Zjistí deadtime pro úkol nejvyšší priority a naplánuje odeslání signálu ===
            TimeSpan deadTime = overloadProtection.GetRemainingTime(possibleTask.Task.Priority);

            // A timer is already scheduled for the current candidate, so it is moved instead of
            // added. The candidate changes only if Update reports success. Example: a remaining
            // time of 250 ms fires startDownloadAction 250 ms from now.
            if ((downloaderWaiting) && (nextTask != null)) //obsluha již čeká na nějaký úkol. Místo odeslání signálu potřebujeme změnit časovač.
            {
                if (multiTimer.Update(startDownloadAction, TicksTime.Add(deadTime.TotalMilliseconds)))
                    nextTask = possibleTask;
            }
            else
            {
                multiTimer.Add(startDownloadAction, TicksTime.Add(deadTime.TotalMilliseconds));
                nextTask = possibleTask;
            }
        }

        /// <summary>
        /// Timer callback. It wakes the downloader blocked in GetNextTask.
        /// </summary>
        void StartDownload()
        {
            syncEvent.Set();
        }
        #endregion
    }
}
