/*
 * Describes a crossing of two edges at a point, plus a comparer that orders these crossings by
 * descending Y.
 */
using System.Collections.Generic;

namespace ClipperLib
{
    public class IntersectNode
    {
        internal TEdge Edge1;
        internal TEdge Edge2;
        internal IntPoint Pt;
    }

    public class MyIntersectNodeSort : IComparer<IntersectNode>
    {
        public int Compare(IntersectNode node1, IntersectNode node2)
        {
            // With Y=10 against Y=5 this returns 5-10 = -5, so the node with the higher Y sorts
            // first.
            return node2.Pt.Y - node1.Pt.Y;
        }
    }
};
