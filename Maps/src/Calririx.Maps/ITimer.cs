/*
 * Abstractions for timed work: an action that can be executed at a TicksTime and report its
 * remaining time, a timer that can be rescheduled, and a clock that supplies the current time,
 * timers and a tick event.
 */
using System;

namespace Calririx.Maps
{
    public interface IScheduledAction
    {
        bool ProgressRequired { get; }
        void Execute(TicksTime time);
        void UpdateProgress(TimeSpan remainingTime);
        void Reset(TicksTime startTime, TicksTime endTime);
    }

    public interface ITimer
    {
        event Action Elapsed;
        void Change(long dueTime, long period);
    }

    public interface ITimingProvider
    {
        event Action<TicksTime> Tick;

        TicksTime GetTime();

        ITimer GetTimer();
    }
}
