using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The shared static lists make these methods non-reentrant, and each call overwrites the previous
/// result.
/// </summary>
public static class MathOfIntersection
{
    /// <summary>
    /// Holder of result for compute intersection between 2 polygons
    /// </summary>
    [NonSerialized]
    private static List<Vector2> result = new List<Vector2>();

    /// <summary>
    /// Temporary holder of result points for compute intersection between 2 polygons
    /// </summary>
    [NonSerialized]
    private static List<Vector2> current = new List<Vector2>();

    /// <summary>
    /// 2D cross product
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <returns></returns>
    public static float Cross2D(Vector2 v1, Vector2 v2)
    {
        return v1.x * v2.y - v1.y * v2.x;
    }

    /// <summary>
    /// Compute interception from 2 lines by linear equations
    /// </summary>
    /// <param name="v1"></param>
    /// <param name="v2"></param>
    /// <param name="v3"></param>
    /// <param name="v4"></param>
    /// <returns></returns>
    public static Vector2 ComputeIntersection(Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4)
    {
        // Parallel lines give a zero divider, so the result has infinite or NaN parts.
        var divider = ((v1.x - v2.x) * (v3.y - v4.y) - (v1.y - v2.y) * (v3.x - v4.x));
        var s1 = v1.x * v2.y - v1.y * v2.x;
        var s2 = v3.x * v4.y - v3.y * v4.x;
        return new Vector2((s1 * (v3.x - v4.x) - s2 * (v1.x - v2.x)) / divider, (s1 * (v3.y - v4.y) - s2 * (v1.y - v2.y)) / divider);
    }

    /// <summary>
    /// Find the polygon intersection and put result to <ref cref="result"/>.
    /// </summary>
    /// <param name="local"></param>
    /// <param name="remote"></param>
    public static void SutherlandHodgmanEdgesToResult(Vector2[] local, Vector2[] remote)
    {
        result.Clear();
        for (var i = 0; i < remote.Length; i++) result.Add(remote[i]);
        // Starting from the last local vertex makes the first edge the closing edge of the
        // polygon.
        Vector3 cp1 = local[local.Length - 1];

        for (var i = 0; i < local.Length; i++)
        {
            current.Clear();

            // Copy result for changing its point upon testing with edges
            for (var j = 0; j < result.Count; j++)
                current.Add(result[j]);

            // Reset resule for the next edges
            result.Clear();

            Vector2 edge = local[i] - (Vector2)cp1;

            // Once every point has been clipped away, later edges cannot add any, so the loop ends
            // early.
            if (current.Count == 0)
            {
                // Make sure the result is empty in case of intersection not found.
                result.Clear();

                break;
            }

            Vector2 s = current[current.Count - 1];
            Vector2 s_cp = s - (Vector2)cp1;
            // A negative cross product puts the point on the kept side of the edge; a point lying
            // on the edge counts as outside.
            var oldSide = Cross2D(edge, s_cp) < 0;

            for (var j = 0; j < current.Count; j++)
            {
                Vector2 e = current[j] - (Vector2)cp1;
                var newSide = Cross2D(edge, e) < 0;

                if (newSide)
                {
                    // Check if there are edges between local and remote
                    if (!oldSide) result.Add(ComputeIntersection(cp1, local[i], s, current[j]));

                    // Assign edge point to result list
                    result.Add(current[j]);
                }
                else if (oldSide)
                {
                    // Add the correct points since the edges are not parallel
                    result.Add(ComputeIntersection(cp1, local[i], s, current[j]));
                }

                s = current[j];
                s_cp = e;
                oldSide = newSide;
            }

            // Passed the first point
            cp1 = local[i];
        }
    }

    /// <summary>
    /// Edges assuming the vector of input points are in clockwise
    /// </summary>
    /// <param name="local"></param>
    /// <param name="remote"></param>
    /// <param name="output"></param>
    public static void SutherlandHodgmanEdges(Vector2[] local, Vector2[] remote, ref List<Vector2> output)
    {
        SutherlandHodgmanEdgesToResult(local, remote);

        // Copy the result points to output
        output.Clear();
        // A copy is made because the result list is reused by the next call.
        for (var i = 0; i < result.Count; i++) output.Add(result[i]);
    }

    /// <summary>
    /// Implement Sutherland-Hodgman algorithm to produce new polygon from local and remote vertices
    /// </summary>
    /// <param name="local"></param>
    /// <param name="remote"></param>
    public static void SutherlandHodgmanEdgesToResult(Vector3[] local, Vector2[] remote)
    {
        result.Clear();
        for (var i = 0; i < remote.Length; i++) result.Add(remote[i]);
        Vector3 cp1 = local[local.Length - 1];

        for (var i = 0; i < local.Length; i++)
        {
            current.Clear();
            // Copy result for changing its point upon testing with edges
            for (var j = 0; j < result.Count; j++)
                current.Add(result[j]);

            // Reset resule for the next edges
            result.Clear();

            // The z of the Vector3 vertices is dropped, so clipping happens in the XY plane only.
            Vector3 edge = local[i] - cp1;

            if (current.Count == 0)
            {
                // Make sure the result is empty in case of intersection not found.
                result.Clear();
                break;
            }

            Vector2 s = current[current.Count - 1];
            Vector2 s_cp = s - (Vector2)cp1;
            var oldSide = Cross2D((Vector2)edge, s_cp) < 0;

            for (var j = 0; j < current.Count; j++)
            {
                Vector2 e = current[j] - (Vector2)cp1;
                var newSide = Cross2D((Vector2)edge, e) < 0;

                if (newSide)
                {
                    // Check if there are edges between local and remote
                    if (!oldSide) result.Add(ComputeIntersection(cp1, local[i], s, current[j]));

                    // Assign edge point to result list
                    result.Add(current[j]);
                }
                else if (oldSide)
                {
                    // Add the correct points since the edges are not parallel
                    result.Add(ComputeIntersection(cp1, local[i], s, current[j]));
                }

                s = current[j];
                s_cp = e;
                oldSide = newSide;
            }

            // Passed the first point
            cp1 = local[i];
        }
    }

    /// <summary>
    /// Edges assuming the vector of input points are in clockwise
    /// </summary>
    /// <param name="local"></param>
    /// <param name="remote"></param>
    /// <param name="output"></param>
    public static void SutherlandHodgmanEdges(Vector3[] local, Vector2[] remote, ref List<Vector2> output)
    {
        SutherlandHodgmanEdgesToResult(local, remote);
        output.Clear();
        for (var i = 0; i < result.Count; i++) output.Add(result[i]);
    }
    
    /// <param name="local"></param>
    /// <param name="remote"></param>
    /// <returns>If has intersection</returns>
    public static bool HasIntersection(Vector2[] local, Vector2[] remote)
    {
        SutherlandHodgmanEdgesToResult(local, remote);
        // A clipped polygon with any points left counts as an overlap, so shapes that only touch
        // along an edge do not count.
        return result.Count != 0;
    }
}
