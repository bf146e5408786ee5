/*
 * Two speed units: metres per second and kilometres per hour.
 */
namespace Calririx.Common
{
    public enum SpeedUnit
    {
        MetersPerSecond,
        KilometersPerHour
    }
}
