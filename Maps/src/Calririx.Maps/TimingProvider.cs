/*
 * Keeps a millisecond clock built from Environment.TickCount and offers timers plus a
 * once-per-second Tick event. The clock fields and the lock are static, so every instance advances
 * and returns the same time. Each GetTime call folds in the ticks elapsed since the last update.
 * Each instance has its own tick timer, started by the first Tick subscriber and stopped when the
 * last one is removed.
 */
using System;

namespace Calririx.Maps
{
    /// <summary>
    /// Poskytuje časové informace a služby
    /// </summary>
    public class TimingProvider : ITimingProvider
    {
        #region Time property
        static object lck = new object();
        static TicksTime currentTime;
        static int lastTicks;

        /// <summary>
        /// Event, které se vyvolá pokud se změní GetTime()
        /// </summary>
        public event Action<TicksTime> Tick
        {
            add
            {
                lock (lck)
                {
                    tickInvocationList += value;
                    // A length of 1 after adding means this is the first handler, so the
                    // one-second timer is started only once.
                    if (tickInvocationList.GetInvocationList().Length == 1)
                        StartTickTimer();
                }
                
            }
            remove
            {
                lock (lck)
                {
                    tickInvocationList -= value;
                    // Removing the last handler leaves the delegate null, which is checked before
                    // GetInvocationList is called.
                    if (tickInvocationList == null || tickInvocationList.GetInvocationList().Length == 0)
                        StopTickTimer();
                }
            }
        }

        Action<TicksTime> tickInvocationList;
        ITimer tickTimer;

        /// <summary>
        /// Metoda určující aktuální čas.
        /// </summary>
        /// <returns></returns>
        public TicksTime GetTime()
        {
            lock (lck)
            {
                UpdateTime();
                return currentTime;
            }
        }
        #endregion

        #region Private methodes

        /// <summary>
        /// Aktualizační metoda.
        /// </summary>
        static private  void UpdateTime()
        {
            lock (lck)
            {
                int newTicks = Environment.TickCount;
                // Environment.TickCount wraps to negative after Int32.MaxValue, so a smaller
                // reading is treated as a wrap. Example: lastTicks = Int32.MaxValue - 10 and
                // newTicks = Int32.MinValue + 5 add 10 + 5 = 15 milliseconds. The long cast keeps
                // the subtraction from overflowing.
                if (newTicks < lastTicks)
                    currentTime = currentTime.AddMilliseconds(Int32.MaxValue - lastTicks + ((long)newTicks - Int32.MinValue)); //přetekla hodnota
                else
                    currentTime = currentTime.AddMilliseconds(newTicks - lastTicks);
                lastTicks = newTicks;
            }
        }

        private void StartTickTimer()
        {
            tickTimer.Change(1000, 1000);
        }
        private void StopTickTimer()
        {
            tickTimer.Change(-1, -1);
        }
        #endregion

        #region ITimingProvider Members

        /// <summary>
        /// Vytvoří nový timer.
        /// </summary>
        /// <returns></returns>
        public ITimer GetTimer()
        {
            return new Timer();
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Vytvoří novou instanci třídy.
        /// </summary>
        public TimingProvider()
        {
            // Syncs lastTicks before the first GetTime. On the first construction lastTicks is
            // still 0, so currentTime advances by the whole TickCount value.
            UpdateTime();
            tickTimer = GetTimer();
            tickTimer.Elapsed += new Action(tickTimer_Elapsed);
        }

        void tickTimer_Elapsed()
        {
            // Copies the delegate first, so a handler removed concurrently cannot make it null
            // between the check and the call.
            var tick = tickInvocationList;
            if (tick != null)
                tick(GetTime());
        }
        #endregion
    }
}
