using System;
using UnityEngine;

/// <summary>
/// Rectangles of the plane as four corners in the order lower-left, upper-left, upper-right,
/// lower-right, the order Player and Attractor build their verts in. Sibling of
/// MathOfIntersection.
/// </summary>
public static class MathOfPlanes
{
    /// <summary>
    /// The unit square around the origin; a new array on each read, so callers may change it.
    /// </summary>
    public static Vector2[] StandardSquare
    {
        get
        {
            return new Vector2[] {
                new Vector2(-0.5f, -0.5f),
                new Vector2(-0.5f, 0.5f),
                new Vector2(0.5f, 0.5f),
                new Vector2(0.5f, -0.5f)
            };
        }
    }

    /// <summary>
    /// Corners of the behaviour's box collider in its local space; without a box, the standard
    /// square, which the transform's scale then sizes.
    /// </summary>
    public static Vector2[] GetVertsFromBox(MonoBehaviour b)
    {
        BoxCollider box = b.GetComponent<BoxCollider>();
        if (!box)
            return StandardSquare;

        float w = box.size.x * 0.5f, h = box.size.y * 0.5f;
        float cx = box.center.x, cy = box.center.y;
        return new Vector2[] {
            new Vector2(cx - w, cy - h),
            new Vector2(cx - w, cy + h),
            new Vector2(cx + w, cy + h),
            new Vector2(cx + w, cy - h)
        };
    }

    /// <summary>
    /// Separating-axis test of two convex quadrilaterals (either may be turned). Shapes that only
    /// touch along an edge do not count, as in MathOfIntersection.HasIntersection.
    /// </summary>
    public static bool RectIntersectsRect(Vector2[] a, Vector2[] b)
    {
        return !HasSeparatingEdge(a, b) && !HasSeparatingEdge(b, a);
    }

    static bool HasSeparatingEdge(Vector2[] edges, Vector2[] other)
    {
        for (int i = 0; i < edges.Length; i++)
        {
            Vector2 e = edges[(i + 1) % edges.Length] - edges[i];
            Vector2 axis = new Vector2(-e.y, e.x);
            float minA, maxA, minB, maxB;
            Project(edges, axis, out minA, out maxA);
            Project(other, axis, out minB, out maxB);
            if (maxA <= minB || maxB <= minA)
                return true;
        }
        return false;
    }

    static void Project(Vector2[] verts, Vector2 axis, out float min, out float max)
    {
        min = max = Vector2.Dot(verts[0], axis);
        for (int i = 1; i < verts.Length; i++)
        {
            float p = Vector2.Dot(verts[i], axis);
            if (p < min) min = p;
            if (p > max) max = p;
        }
    }
}
