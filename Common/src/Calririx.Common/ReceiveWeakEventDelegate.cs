/*
 * Callback with the same signature as WPF's IWeakEventListener.ReceiveWeakEvent.
 */
using System;
using System.Windows;

namespace Calririx.Common
{
    public delegate Boolean ReceiveWeakEventDelegate(Type managerType, Object sender, EventArgs e);
}
