/*
 * Finds where a track, given as a sequence of point segments, passes near a searched coordinate,
 * and returns one result for each pass. Every consecutive pair of points is checked twice: once at
 * its start point and once at the nearest point on the line between them. A pass opens when the
 * distance drops below Limit. It keeps the closest candidate, and it closes when the distance
 * rises above ReturnAgainLimit. Distances between the two limits neither record nor close, so
 * small wobbles do not split a pass. All search state lives in fields, so concurrent GetResult
 * calls on one instance would interfere.
 */
using System.Collections.Generic;
using System.Windows;
using Calririx.Common;
using Calririx.GpxExplorer.ViewModel;

namespace Calririx.GpxExplorer.Computing
{
    public class FindPositionHelper
    {
        FindPositionArgs args;
        IEnumerable<IEnumerable<IPoint>> segments;
        List<FindPositionResult> retVal;

        IPoint previous;
        IPoint nearestPrevious;
        IPoint nearestNext;
        double nearestParameter;
        double nearestDistance;

        public FindPositionHelper(FindPositionArgs args, IEnumerable<IEnumerable<IPoint>> segments)
        {
            this.args = args;
            this.segments = segments;
        }

        public IEnumerable<FindPositionResult> GetResult(GpsCoordinates searched)
        {
            // Resetting every field lets the same helper be reused for another searched
            // coordinate.
            retVal = new List<FindPositionResult>();
            previous = null;
            nearestPrevious = null;
            nearestNext = null;
            nearestDistance = 0;
            nearestParameter = 0;
            foreach (IEnumerable<IPoint> iPoints in segments)
            {
                foreach (IPoint iPoint in iPoints)
                {
                    // The first point of the walk has no partner, so a point is only processed as
                    // the start of a pair.
                    if (previous!=null)
                    {
                        ProcessPoint(searched, previous, iPoint);
                        ProcessLineSegment(searched, previous, iPoint);
                    }

                    previous = iPoint;
                }

                // pokud se nemají hledat pozice v mezerách mezi segmenty, předchozí bod se nastaví na null
                if (!args.SearchInGaps)
                {
                    // With SearchInGaps on, previous carries over, so the last point of one
                    // segment pairs with the first of the next and the gap is searched as a
                    // straight line.
                    previous = null;
                }
            }

            // A pass still open when the points run out is emitted here.
            if (nearestPrevious != null)
            {
                retVal.Add(CreateResult());
            }

            return retVal;
        }

        private void ProcessLineSegment(GpsCoordinates searched, IPoint point1, IPoint point2)
        {
            // Identical endpoints give no line to project onto; the start point itself is still
            // covered by ProcessPoint.
            if (point1.GetPos()==point2.GetPos())
            {
                return;
            }

            Point gp1 = (Point)point1.GetPos();
            Point gp2 = (Point)point2.GetPos();
            // The projection is done on the Point form of the coordinates, and the distance is
            // then measured between GpsCoordinates.
            GetNearestPointResult result = LineSegmentHelper.GetNearestPoint(gp1, gp2, (Point)searched);
            Distance d = searched - (GpsCoordinates)result.NearestPoint;
            Process(point1, point2, LineSegmentHelper.GetParameter(gp1,gp2,result.NearestPoint), d);
        }

        private void ProcessPoint(GpsCoordinates searched, IPoint previous, IPoint next)
        {
            Distance d = searched - previous.GetPos();

            // Parameter 0 records the position as lying exactly at the pair's start point.
            Process(previous, next, 0, d);
        }

        private void Process(IPoint previousPoint, IPoint nextPoint, double parameter, Distance d)
        {
            // Strict comparisons: with Limit 50 and ReturnAgainLimit 200, distances 120, 40, 30,
            // 80, 250 give one result at 30; 40 opens the pass, 30 replaces it, 80 is ignored and
            // 250 closes it.
            if ((double)d < (double)args.Limit)
            {
                // zaznamenáme bod jako výsledek
                if (nearestPrevious == null || nearestDistance > (double)d)
                {
                    // není uložen žádný výsledek, nebo je tento výsledek bližší než předchozí
                    nearestPrevious = previousPoint;
                    nearestNext = nextPoint;
                    nearestParameter = parameter;
                    nearestDistance = (double)d;
                }
            }
            else if ((double)d > (double)args.ReturnAgainLimit)
            {
                // bod je vzdálenější než je hodnota pro znovu zaznamenání bodu, tady se
                // uloží výsledek (ten by měl být již zaznamenán)
                if (nearestPrevious != null)
                {
                    retVal.Add(CreateResult());
                }
                
            }
        }

        FindPositionResult CreateResult()
        {
            // Clearing nearestPrevious marks that no pass is open, which both Process and
            // GetResult test before emitting.
            FindPositionResult result = new FindPositionResult(nearestPrevious, nearestNext, nearestParameter, (Distance)nearestDistance);
            nearestDistance = 0;
            nearestParameter = 0;
            nearestPrevious = null;
            nearestNext = null;
            return result;
        }
    }
}
