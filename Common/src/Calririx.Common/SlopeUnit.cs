/*
 * Units for slope: degrees, percent or per mille.
 */
namespace Calririx.Common
{
    public enum SlopeUnit
    {
        Degree,
        Percentage,
        PerMille,
    }
}
