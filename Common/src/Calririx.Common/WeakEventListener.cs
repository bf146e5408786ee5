/*
 * Adapts a delegate to IWeakEventListener so a WPF weak event manager can deliver events to it;
 * the delegate's return value is passed back as whether the event was handled, and a null delegate
 * is rejected up front.
 */
using System;
using System.Windows;

namespace Calririx.Common
{
    public class WeakEventListener : IWeakEventListener
    {
        private ReceiveWeakEventDelegate handler;

        public WeakEventListener(ReceiveWeakEventDelegate handler)
        {
            if (handler == null)
            {
                throw new ArgumentNullException();
            }

            this.handler = handler;
        }

        #region IWeakEventListener Members

        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            return handler(managerType, sender, e);
        }

        #endregion
    }
}
