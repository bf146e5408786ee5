using System;
using System.Windows;

namespace Calririx.Common
{
    public static class LineSegmentHelper
    {
        /// <summary>
        /// Vypočítá průsečík přímky zadanými body a přímkou zadanou body. Nelze zadat vrcholy téže přímky.
        /// </summary>
        /// <returns>Bod, který leží na průsečíku přímek</returns>
        public static Point GetIntersection(Point startPoint1, Point endPoint1, Point startPoint2, Point endPoint2)
        {
            // http://mathworld.wolfram.com/Line-LineIntersection.html

            if (startPoint1 == endPoint1 || startPoint2 == endPoint2)
            {
                throw new ArgumentException("Body definující přímku jsou totožné");
            }

            double a = startPoint1.X;
            double b = startPoint1.Y;

            double c = endPoint1.X;
            double d = endPoint1.Y;

            double e = startPoint2.X;
            double f = startPoint2.Y;

            double g = endPoint2.X;
            double h = endPoint2.Y;

            double xn = ((a * d - b * c) * (e - g) - (a - c) * (e * h - f * g)) / ((a - c) * (f - h) - (b - d) * (e - g));
            double yn = ((a * d - b * c) * (f - h) - (b - d) * (e * h - f * g)) / ((a - c) * (f - h) - (b - d) * (e - g));

            return new Point(xn, yn);
        }

        /// <summary>
        /// Vypočítá nejbližší bod přímky, která je definována body, k zadanému bodu.
        /// </summary>
        /// <remarks>
        /// Funkce funguje tak, že se vytvoří kolmice k přímce procházející zadaným bodem a vypočítá se její 
        /// průsečík s danou přímkou. Tento průsečík pak může být pouze v jednom ze tří případů:
        /// 1) leží mezi krajními body úsečky: pak byl nalezen nejbližší bod
        /// 2) leží za počátečním bodem úsečky: potom je nejbližším bodem počátek úsečky
        /// 3) leží za koncovým bodem úsečky: potom je nejbližším bodem konec úsečky
        /// </remarks>
        public static GetNearestPointResult GetNearestPoint(Point startPoint1, Point endPoint1, Point point)
        {
            // Posunutím nějakého bodu o libovolný vektor kolmý k původní přímce
            // se získá bod, který se bude od zadaného bodu ve směru kolmém k původní přímce lišit
            // o délku požadovaného nejmenšího vektoru
            Vector v = endPoint1 - startPoint1;
            // Rotates the direction by 90°, giving a perpendicular as long as the segment. That
            // length is reused below to test which side the foot lies on.
            v = new Vector(v.Y, -v.X);

            var orthoPoint = point + v;

            var nearestPoint = GetIntersection(startPoint1, endPoint1, point, orthoPoint);
            var length = v.Length;
            var pointToStartLen = (startPoint1 - nearestPoint).Length;
            var pointToEndLen = (endPoint1 - nearestPoint).Length;

            // A foot farther from the end than the segment length lies beyond the start, and the
            // converse holds for the end. Example: segment (0,0)-(10,0) and point (4,3) give foot
            // (4,0), parameter 0.4 and distance 3. Point (-2,1) gives foot (-2,0), which is 12
            // from the end, so the start is returned with distance √5.
            if (pointToEndLen > length)
            {
                return new GetNearestPointResult(startPoint1, 0, (point - startPoint1).Length);
            }
            else if (pointToStartLen > length)
            {
                return new GetNearestPointResult(endPoint1, 1, (point - endPoint1).Length);
            }
            else
            {
                return new GetNearestPointResult(nearestPoint, pointToStartLen / length, (point - nearestPoint).Length);
            }
        }

        /// <summary>
        /// Parameter 0 gives start, 1 gives end; values outside extrapolate along the line.
        /// </summary>
        public static Point GetPointByParameter(Point startPoint, Point endPoint, double parameter)
        {
            return startPoint + (endPoint - startPoint) * parameter;
        }

        /// <summary>
        /// A ratio of lengths, so it is never negative and ignores direction. A point behind the
        /// start yields a positive value.
        /// </summary>
        public static double GetParameter(Point startPoint, Point endPoint, Point point)
        {
            return (point - startPoint).Length / (startPoint - endPoint).Length;
        }
    }

    /// <summary>
    /// Parameter lies in [0, 1] as produced by GetNearestPoint.
    /// </summary>
    public class GetNearestPointResult
    {
        public GetNearestPointResult(Point nearest, double parameter, double distance)
        {
            NearestPoint = nearest;
            Distance = distance;
            Parameter = parameter;
        }

        public Point NearestPoint { get; private set; }
        public double Distance { get; private set; }
        public double Parameter { get; private set; }
    }
}
