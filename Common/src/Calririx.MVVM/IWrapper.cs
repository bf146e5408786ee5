/*
 * Wrapper contract that exposes Release and returns the wrapped object, untyped or, through
 * IWrapper<T>, as T.
 */
using System.Windows;

namespace Calririx.MVVM
{
	public interface IWrapper
	{
		void Release();
		object GetWrappedObjectUntyped();
	}

	public interface IWrapper<T> : IWrapper
	{
		T GetWrappedObject();
	}
}
