/*
 * Holds the settings for a position search: two distance limits and whether gaps are searched. The
 * constructor requires Limit not to exceed ReturnAgainLimit, and only subclasses can change the
 * values afterwards.
 */
using System;
using Calririx.Common;

namespace Calririx.GpxExplorer.Computing
{
    public class FindPositionArgs
    {
        public Distance Limit { get; protected set; }
        public Distance ReturnAgainLimit { get; protected set;}
        public bool SearchInGaps { get; protected set;}

        public FindPositionArgs(Distance limit, Distance returnAgainLimit, bool searchInGaps)
        {
            // Equal distances are accepted. Only a Limit strictly greater than ReturnAgainLimit
            // throws, and it throws before any property is set.
            if (limit>returnAgainLimit)
                throw new ArgumentException("Limit musí být menší než ReturnAgainLimit");
            SearchInGaps = searchInGaps;
            Limit = limit;
            ReturnAgainLimit = returnAgainLimit;
        }
    }
}
