using System;
using System.Collections.Generic;
using System.Linq;

namespace Calririx.Maps
{
    /// <summary>
    /// Jeden časovač pro více naplánovaných akcí: každou akci provede jednou v jejím čase (v pořadí časů).
    /// </summary>
    public class MultiTimer
    {
        public MultiTimer()
        {
            timingProvider = DefaultTimingProvider.GetDefaultTimingProvider();
            timer = timingProvider.GetTimer();
            timer.Elapsed += Timer_Elapsed;
        }

        /// <summary>
        /// Naplánuje akci na daný čas. Je-li akce už naplánována, změní její čas.
        /// </summary>
        public void Add(IScheduledAction action, TicksTime time)
        {
            lock (actions)
            {
                // Removing by reference first keeps at most one entry per action.
                actions.RemoveAll(a => ReferenceEquals(a.Key, action));
                Schedule(action, time);
            }
        }

        /// <summary>
        /// Změní čas akce, která ještě čeká. Vrací false, pokud akce nečeká (už proběhla nebo nebyla přidána).
        /// </summary>
        public bool Update(IScheduledAction action, TicksTime time)
        {
            lock (actions)
            {
                // Nothing is removed when the action has already fired or was never added, so it
                // is not rescheduled.
                if (actions.RemoveAll(a => ReferenceEquals(a.Key, action)) == 0)
                    return false;
                Schedule(action, time);
                return true;
            }
        }

        private void Schedule(IScheduledAction action, TicksTime time)
        {
            // Start is the current time and end the target time; this happens on every reschedule.
            action.Reset(timingProvider.GetTime(), time);
            actions.Add(new KeyValuePair<IScheduledAction, TicksTime>(action, time));
            Plan();
        }

        private void Plan()
        {
            if (actions.Count == 0)
            {
                // -1 stops the timer when nothing is waiting.
                timer.Change(-1, -1);
                return;
            }
            long next = actions.Min(a => a.Value.Ticks);
            // One-shot timer for the earliest entry; a past time fires at once. Example: next
            // 5000, now 4200 gives 800 ms.
            timer.Change(Math.Max(0, next - timingProvider.GetTime().Ticks), -1);
        }

        private void Timer_Elapsed()
        {
            List<KeyValuePair<IScheduledAction, TicksTime>> due;
            TicksTime now;
            lock (actions)
            {
                now = timingProvider.GetTime();
                // Due actions run in time order and all get the same now.
                due = actions.Where(a => a.Value <= now).OrderBy(a => a.Value.Ticks).ToList();
                // Due entries are removed and the timer is replanned before they run, so an action
                // can schedule itself again.
                actions.RemoveAll(a => a.Value <= now);
                Plan();
            }
            // Runs outside the lock, so action code doesn't hold it.
            foreach (var action in due)
                action.Key.Execute(now);
        }

        private readonly ITimingProvider timingProvider;
        private readonly ITimer timer;
        private readonly List<KeyValuePair<IScheduledAction, TicksTime>> actions = new List<KeyValuePair<IScheduledAction, TicksTime>>();
    }
}
