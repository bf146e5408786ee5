/*
 * Quadrant values built from two bits, 1 for northern latitude and 2 for eastern longitude, so NE
 * is 3.
 */
namespace Calririx.Common
{
    public enum CardinalDirection
    {
        SW = 0,
        NW = 1,
        SE = 2,
        NE = 3,
    }
}
