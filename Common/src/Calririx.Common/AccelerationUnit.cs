/*
 * Names two acceleration units a value can be expressed in.
 */
namespace Calririx.Common
{
    public enum AccelerationUnit
    {
        MetersPerSecond2,
        KilemetersPerHour2
    }
}
