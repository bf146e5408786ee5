/*
 * Callback receiving a WPF DependencyProperty together with a new value.
 */
using System;

namespace Calririx.Common
{
    public delegate void SetPropertyHandler(System.Windows.DependencyProperty dependencyProperty, Object newValue);
}
