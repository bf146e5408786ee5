/*
 * Common contract for quantity types, where GetValue returns the value as a double.
 */
namespace Calririx.Common.ValueTypes
{
    public interface IPhysicalQuantity
    {
        double GetValue();
    }
}
