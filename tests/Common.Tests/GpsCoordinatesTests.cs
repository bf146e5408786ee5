using Calririx.Common;
using Xunit;

namespace Calririx.Common.Tests
{
    public class GpsCoordinatesTests
    {
        [Fact]
        public void ParsesDegreesWithCardinalDirections()
        {
            GpsCoordinates c;
            Assert.True(GpsCoordinates.TryParse("N 50.0755 E 14.4378", out c));
            Assert.Equal(50.0755, c.LatTotalDegree, 4);
        }
    }
}
