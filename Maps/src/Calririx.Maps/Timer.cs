using System;

namespace Calririx.Maps
{
    /// <summary>
    /// ITimer nad System.Threading.Timer; Elapsed se vyvolá na vlákně z ThreadPoolu. Hodnota -1 časovač zastaví.
    /// </summary>
    public class Timer : ITimer
    {
        public Timer()
        {
            // Created stopped: Infinite due time and period.
            timer = new System.Threading.Timer(state =>
            {
                // A local copy keeps an unsubscribe between the check and the call from causing a
                // null call.
                var elapsed = Elapsed;
                if (elapsed != null)
                    elapsed();
            }, null, System.Threading.Timeout.Infinite, System.Threading.Timeout.Infinite);
        }

        public event Action Elapsed;

        /// <summary>
        /// A period of -1 fires once; a due time of -1 stops the timer.
        /// </summary>
        public void Change(long dueTime, long period)
        {
            timer.Change(dueTime, period);
        }

        private System.Threading.Timer timer;
    }

    /// <summary>
    /// Výchozí poskytovatel času, sdílený celou knihovnou.
    /// </summary>
    public static class DefaultTimingProvider
    {
        public static ITimingProvider GetDefaultTimingProvider()
        {
            return provider.Value;
        }

        /// <summary>
        /// Lazy builds the provider only once, even when first used from several threads.
        /// </summary>
        private static readonly Lazy<ITimingProvider> provider = new Lazy<ITimingProvider>(() => new TimingProvider());
    }
}
