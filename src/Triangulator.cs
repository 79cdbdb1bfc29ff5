/*
 * Collects the 2D points of a simple polygon and splits it into triangles by ear clipping.
 * Triangulate orders the vertex indices by the sign of Area so the walk is counter-clockwise, then
 * repeatedly cuts off a corner that Snip accepts and removes its middle vertex. The result is a
 * flat array of point indices, three per triangle. Points added as Vector3 lose their z.
 */
using System.Collections.Generic;
using UnityEngine;

public class Triangulator
{
    private List<Vector2> m_points = new List<Vector2>();

    public Triangulator(Vector2[] points)
    {
        m_points = new List<Vector2>(points);
    }

    public Triangulator(int initialCapacity)
    {
        m_points = new List<Vector2>(initialCapacity);
    }

    public Triangulator()
    {
        m_points = new List<Vector2>();
    }

    public int getPointsCount()
    {
        return m_points.Count;
    }

    public void AddPoint(Vector3 pointIn)
    {
        m_points.Add(new Vector2(pointIn.x, pointIn.y));
    }

    public void AddPoint(Vector2 pointIn)
    {
        m_points.Add(new Vector2(pointIn.x, pointIn.y));
    }

    /// <summary>
    /// Drops every point from index to the end; an index equal to the count removes nothing.
    /// </summary>
    public void RemoveFrom(int index)
    {
        m_points.RemoveRange(index, m_points.Count - index);
    }

    public void Clear()
    {
        m_points.Clear();
    }

    public Vector2 getPointAt(int index)
    {
        return m_points[index];
    }

    /// <summary>
    /// A square of four points yields two triangles (six indices); fewer than three points yields
    /// an empty array.
    /// </summary>
    public int[] Triangulate()
    {
        List<int> indices = new List<int>();

        int nrOfPoints = m_points.Count;
        if (nrOfPoints < 3)
            return indices.ToArray();

        int[] V = new int[nrOfPoints];
        // A positive shoelace area means the points already run counter-clockwise; otherwise the
        // order is reversed so that Snip can treat a positive cross product as a convex corner.
        if (Area() > 0)
        {
            for (int v = 0; v < nrOfPoints; v++)
                V[v] = v;
        }
        else
        {
            for (int v = 0; v < nrOfPoints; v++)
                V[v] = (nrOfPoints - 1) - v;
        }

        int nv = nrOfPoints;
        // count limits the tries without a cut. If 2 * nv corners in a row are rejected, as for a
        // self-intersecting outline, the triangles found so far are returned in their unreversed
        // order.
        int count = 2 * nv;
        int returned = 0;
        for (int m = 0, v = nv - 1; nv > 2; )
        {
            if ((count--) <= 0)
                return indices.ToArray();

            // u, v and w are three consecutive positions in V, wrapping to 0 past the end.
            int u = v;
            if (nv <= u)
                u = 0;
            v = u + 1;
            if (nv <= v)
                v = 0;
            int w = v + 1;
            if (nv <= w)
                w = 0;

            if (Snip(u, v, w, nv, V))
            {
                int a, b, c, s, t;

                a = V[u];
                b = V[v];
                c = V[w];

                indices.Add(a);
                indices.Add(b);
                indices.Add(c);
                ++returned;

                // Removes the clipped middle vertex by shifting the later entries down.
                for (s = v, t = v + 1; t < nv; s++, t++)
                    V[s] = V[t];

                nv--;
                count = 2 * nv;
            }
        }


        // The list is reversed at the end, so the last triangles found come first and each
        // triangle's three indices run in reverse order.
        indices.Reverse();
        return indices.ToArray();
    }


    /// <summary>
    /// Signed area by the shoelace formula, positive for counter-clockwise points; for example,
    /// (0,0), (1,0), (0,1) gives 0.5.
    /// </summary>
    private float Area()
    {
        int n = m_points.Count;
        float A = 0.0f;
        for (int p = n - 1, q = 0; q < n; p = q++)
        {
            Vector2 pval = m_points[p];
            Vector2 qval = m_points[q];
            A += pval.x * qval.y - qval.x * pval.y;
        }
        return (A * 0.5f);
    }

    private bool Snip(int u, int v, int w, int n, int[] V)
    {
        int p;
        Vector2 A = m_points[V[u]];
        Vector2 B = m_points[V[v]];
        Vector2 C = m_points[V[w]];
        // Rejects corners whose cross product is not positive, meaning reflex or collinear
        // corners.
        if (float.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
            return false;
        // An ear is also rejected if any other remaining vertex lies inside it or on its edge.
        for (p = 0; p < n; p++)
        {
            if ((p == u) || (p == v) || (p == w))
                continue;
            Vector2 P = m_points[V[p]];
            if (InsideTriangle(A, B, C, P))
                return false;
        }
        return true;
    }

    bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
    {
        float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
        float cCROSSap, bCROSScp, aCROSSbp;

        ax = C.x - B.x; ay = C.y - B.y;
        bx = A.x - C.x; by = A.y - C.y;
        cx = B.x - A.x; cy = B.y - A.y;
        apx = P.x - A.x; apy = P.y - A.y;
        bpx = P.x - B.x; bpy = P.y - B.y;
        cpx = P.x - C.x; cpy = P.y - C.y;

        aCROSSbp = ax * bpy - ay * bpx;
        cCROSSap = cx * apy - cy * apx;
        bCROSScp = bx * cpy - by * cpx;

        // P counts as inside when it is on the inner side of all three edges, which includes lying
        // on an edge.
        return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
    }
}
