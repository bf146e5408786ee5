/*
 * Wraps an arbitrary delegate and its arguments as a schedulable action whose timing details are
 * exposed as bindable properties. Execute invokes the delegate through DynamicInvoke, posting the
 * call to the given SynchronizationContext if there is one and running it synchronously otherwise.
 * Reset and UpdateProgress only store the start, end and remaining times, and every setter raises
 * PropertyChanged under the same context rule.
 */
using System;

namespace Calririx.Maps
{
    public class ScheduledAction : IScheduledAction, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// args must match the delegate's parameters in count and type, because DynamicInvoke
        /// checks them at call time; null suits a delegate that takes no parameters.
        /// </summary>
        public ScheduledAction(Delegate action, object[] args, System.Threading.SynchronizationContext context)
        {
            this.action = action;
            this.args = args;
            this.context = context;
        }

        public ScheduledAction(Delegate action, System.Threading.SynchronizationContext context)
            : this(action, null, context)
        {

        }

        /// <summary>
        /// The time argument is ignored. With a context, the call is queued and this method returns
        /// before the delegate runs, so the delegate's exceptions surface on the context's thread.
        /// Without one, DynamicInvoke wraps them in a TargetInvocationException thrown to the
        /// caller.
        /// </summary>
        public void Execute(TicksTime time)
        {
            if (context != null)
            {
                context.Post(state =>
                {
                    action.DynamicInvoke(args);
                }, null);
            }
            else
            {
                action.DynamicInvoke(args);
            }
        }

        /// <summary>
        /// Only stored and announced; nothing in this class reads it.
        /// </summary>
        public bool ProgressRequired
        {
            get { return progressRequired; }
            set
            {
                progressRequired = value;
                OnPropertyChanged("ProgressRequired");
            }
        }
        public TimeSpan RemainingTime
        {
            get { return remainingTime; }
            protected set
            {
                remainingTime = value;
                OnPropertyChanged("RemainingTime");
            }
        }
        public TicksTime StartTime
        {
            get { return startTime; }
            protected set
            {
                startTime = value;
                OnPropertyChanged("StartTime");
            }
        }
        public TicksTime EndTime
        {
            get { return endTime; }
            protected set
            {
                endTime = value;
                OnPropertyChanged("EndTime");
            }
        }

        public void UpdateProgress(TimeSpan remainingTime)
        {
            this.RemainingTime = remainingTime;
        }

        public void Reset(TicksTime startTime, TicksTime endTime)
        {
            this.StartTime = startTime;
            this.EndTime = endTime;
        }



        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Each posted notification captures its own propertyName, so every queued event names the
        /// property that changed, even if several setters run before the context processes them.
        /// </summary>
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                if (context != null)
                {
                    context.Post(state =>
                    {
                        PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                    }, null);
                }
                else
                {
                    PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
                }
            }
        }

        private System.Delegate action;
        private object[] args;
        private System.Threading.SynchronizationContext context;
        private bool progressRequired;
        private TimeSpan remainingTime;
        private TicksTime startTime;
        private TicksTime endTime;
    }
}
