/*
 * Enumerable collection that raises untyped events carrying ItemsEventArgs when items are added or
 * removed.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using System.Windows;

namespace Calririx.MVVM
{
	public interface IAddRemoveEvents : IEnumerable
	{	
		event EventHandler<ItemsEventArgs> ItemsAddedUntyped;
		event EventHandler<ItemsEventArgs> ItemsRemovedUntyped;
	}
}
