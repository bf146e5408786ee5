/*
 * Kinds of change: child added, child removed, property changed, or reset.
 */
namespace Calririx.MVVM
{
	public enum ChangeType
	{
		ChildAdded,
		ChildRemoved,
		PropertyChanged,
		Reset,
	}
}
