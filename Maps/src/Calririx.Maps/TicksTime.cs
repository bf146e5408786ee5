/*
 * An immutable time stamp whose Ticks are milliseconds, since TicksPerMillisecond is 1. Arithmetic
 * returns new values, and subtracting two stamps yields a TimeSpan. The static Add builds a stamp
 * relative to the current time of the default timing provider.
 */
using System;

namespace Calririx.Maps
{
    public struct TicksTime
    {
        public const long TicksPerSecond = 1000;
        public const long TicksPerHour = 60*60*TicksPerSecond;
        public const long TicksPerMinute = 60*TicksPerSecond;
        public const long TicksPerMillisecond = 1;
        public const long TicksPerDay = TicksPerHour*24;

        public TicksTime(long milliseconds)
        {
            ticks = milliseconds;
        }

        /// <summary>
        /// The fraction is truncated toward zero; for example, 1.9 gives 1 and -1.9 gives -1.
        /// </summary>
        public TicksTime(double milliseconds)
        {
            ticks = (long)milliseconds;
        }

        public TicksTime AddMilliseconds(long ms)
        {
            return new TicksTime(ticks + ms);
        }

        /// <summary>
        /// The sum is truncated as a whole; for example, 10 ticks plus 2.7 gives 12.
        /// </summary>
        public TicksTime AddMilliseconds(double ms)
        {
            return new TicksTime(ticks + ms * TicksPerMillisecond);
        }

        public TicksTime AddSeconds(int s)
        {
            return new TicksTime(ticks + s* TicksPerSecond);
        }

        public long Ticks { get { return ticks; } }
        
        /// <summary>
        /// Whole days are split off so the TimeSpan part stays under one day; for example,
        /// 90,061,001 ms prints as "1 1:01:01.001".
        /// </summary>
        public override string ToString()
        {
            long t = ticks;
            int days = (int)(t / TicksPerDay);
            t -= days * TicksPerDay;
            var ts = TimeSpan.FromMilliseconds(t);
            return string.Format(@"{0} {1:g}", days, ts);
        }

        public static TicksTime Add(double ms)
        {
            return DefaultTimingProvider.GetDefaultTimingProvider().GetTime().AddMilliseconds(ms);
        }

        public static bool operator <= (TicksTime t1, TicksTime t2)
        {
            return t1.Ticks <= t2.Ticks;
        }

        public static bool operator >= (TicksTime t1, TicksTime t2)
        {
            return t1.Ticks >= t2.Ticks;
        }

        public static bool operator == (TicksTime t1, TicksTime t2)
        {
            return t1.Ticks == t2.Ticks;
        }

        public static bool operator != (TicksTime t1, TicksTime t2)
        {
            return t1.Ticks != t2.Ticks;
        }

        /// <summary>
        /// The millisecond difference as a TimeSpan, negative when t1 is the earlier stamp.
        /// </summary>
        public static TimeSpan operator - (TicksTime t1, TicksTime t2)
        {
            return TimeSpan.FromMilliseconds(t1.Ticks - t2.Ticks);
        }

        public override bool Equals(object obj)
        {
            return this == (TicksTime)obj;
        }

        /// <summary>
        /// Hashes the same ticks that == compares, so equal stamps produce equal hash codes.
        /// </summary>
        public override int GetHashCode()
        {
            return ticks.GetHashCode();
        }


        private long ticks;
    }
}
