/*
 * Two choices of measurement system: Metric or USMeasurmentSystem.
 */
namespace Calririx.Common
{
    public enum MeasurmentSystem
    {
        Metric,
        USMeasurmentSystem,
    }
}
