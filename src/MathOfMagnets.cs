using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;


[Serializable()]
public struct LocatedForce
{
  public Vector2 location;
  public float force;

  public LocatedForce(Vector2 l, float f) {
    location = l;
    force = f;
  }
}

/// <summary>
/// Math is provided by Math static class.
/// It (Math) provides functions required to calculate attraction between two points, and magnets, or intersections, or magnet and point...
/// </summary>
public static class MathOfMagnets
{
  //---------------------
  // GENERAL OPERATIONS
  //
  // The smallest possible value of square rooter in attraction.
  //
  [NonSerialized]
  static float sqrtLowMargin;

  [NonSerialized]
  public const int numDirections = 4;
  [NonSerialized]
  public const int Top = 0;
  [NonSerialized]
  public const int Left = 1;
  [NonSerialized]
  public const int Right = 2;
  [NonSerialized]
  public const int Bottom = 3;

  [NonSerialized]
  static List<Vector2> _iRes = new List<Vector2>();

  /// <summary>
  /// Charge factor.
  /// Positive for different charges, negative for same, zero for neutral.
  /// </summary>
  public static float ChargeFactor(Charge a, Charge b)
  {
    // Neutral is tested first, so a neutral charge gives 0 even when paired with itself.
    if(a==Charge.Neutral || b==Charge.Neutral)
      return 0;  // Neutral has no effect.
    else if(a!=b)
      return +1; // Opposite charges attract with positive value.
    else
      return -1; // Equal charges repulse
  }

  /// <summary>
  /// Charge done by affected object, entirely depends on the source object.
  /// </summary>
  public static Charge ChargeWith(Charge affected, Charge source)
  {
    // affected is ignored; the result is always the source charge.
    return source;
  }

  /// <summary>
  /// Returns relative position of operated point to the bottom left corner of body specified.
  /// </summary>
  public static Vector2 _relativeBottomLeft(Vector2 point, Vector2 center, Vector2 dimensions)
  {
    return new Vector2(center.x - dimensions.x / 2 - point.x, center.y - dimensions.y / 2 - point.y);
  }

  /// <summary>
  /// Returns relative position of operated point to the upper right corner of body specified.
  /// </summary>
  public static Vector2 _relativeTopRight(Vector2 point, Vector2 center, Vector2 dimensions)
  {
    return new Vector2(center.x + dimensions.x / 2 - point.x, center.y + dimensions.y / 2 - point.y);
  }

  /// <summary>
  /// Calculates a + abRoot.
  /// </summary>
  /// <returns>
  /// f(a, b) = a + sqrt(a^2 + b^2)
  /// </returns>
  public static float APlusABMagnitude(ref float a, ref float b, ref float abRoot)
  {
    // When a is negative and |b| is under a tenth of |a|, a + sqrt(a^2 + b^2) subtracts two nearly
    // equal floats and loses precision. The series b^2 / (-2a) is used instead. Example: a = -100,
    // b = 5 gives exactly about 0.12492, and the series gives 25 / 200 = 0.125.
    sqrtLowMargin = -a / 10;

    // The exact form is kept when a >= 0, or when b lies outside the band a/10 < b < -a/10. The
    // ref parameters are only read, never written.
    if(a >= 0 || -sqrtLowMargin >= b || b >= sqrtLowMargin)
      return (a + abRoot);
    else
    {
      // approximation for a>>b
      return b * b / (-2*a);
    }
  }

  //--------------------
  //
  // ATTRACTION OF RECTANGLE.
  //
  //
  public static Vector2 AttractionOfBody(Vector2 point, Vector2 center, Vector2 dimensions)
  {
    // lb and tr are corner minus point, not point minus corner. For a point left of the rectangle,
    // lb.x is positive.
    Vector2 lb = _relativeBottomLeft(point, center, dimensions);
    Vector2 tr = _relativeTopRight(point, center, dimensions);

    // Caching
    float ab1 = Mathf.Sqrt(lb.x * lb.x + lb.y * lb.y);
    float ab2 = Mathf.Sqrt(lb.x * lb.x + tr.y * tr.y);
    float ab3 = Mathf.Sqrt(tr.x * tr.x + lb.y * lb.y);
    float ab4 = Mathf.Sqrt(tr.x * tr.x + tr.y * tr.y);


    // Each factor pairs one edge coordinate with the perpendicular corner distance. If a factor is
    // zero, for example when the point sits on a corner, the Log10 below becomes infinite or NaN.
    float _a12 = APlusABMagnitude(ref tr.y, ref lb.x, ref ab2);
    float _a34 = APlusABMagnitude(ref lb.y, ref tr.x, ref ab3);
    float _b13 = APlusABMagnitude(ref lb.y, ref lb.x, ref ab1);
    float _b24 = APlusABMagnitude(ref tr.y, ref tr.x, ref ab4);


    // The x component is the log of a product ratio. It is zero when the point is symmetric across
    // the rectangle's vertical axis.
    float Fx = Mathf.Log10((_a12 * _a34) / (_b13 * _b24));


    float _a13 = APlusABMagnitude(ref tr.x, ref lb.y, ref ab3);
    float _a24 = APlusABMagnitude(ref lb.x, ref tr.y, ref ab2);
    float _b12 = APlusABMagnitude(ref lb.x, ref lb.y, ref ab1);
    float _b34 = APlusABMagnitude(ref tr.x, ref tr.y, ref ab4);

    float Fy = Mathf.Log10((_a13 * _a24) / (_b12 * _b34));

    return new Vector2(Fx, Fy);
  }

  public static float AttractionStrengthOfBody(Vector2 point, Vector2 center, Vector2 dimensions)
  {
    return AttractionOfBody(point, center, dimensions).magnitude;
  }

  /// <summary>
  /// Let operated (point) pass the edge of magnet with specified vertical findnes, measure max power of this magnetic field.
  ///
  /// </summary>
  public static float StrongestAttractionStrengthNearBody(Vector2 dimensions, Vector2 margin)
  {
    // These test points sit margin beyond the middle of the left edge and of the bottom edge of a
    // rectangle centred at the origin. The larger of the two strengths is returned.
    Vector2 center = dimensions / 2 + margin;
    return Mathf.Max(
    AttractionStrengthOfBody(new Vector2(-center.x, 0), Vector2.zero, dimensions),
    AttractionStrengthOfBody(new Vector2(0, -center.y), Vector2.zero, dimensions)
    );
  }

  //--------------------
  //
  // POINT ATTRACTION
  //
  //
  public static Vector2 AttractionOfPoint(Vector2 a, Vector2 b)
  {
    Vector2 direction = b - a;
    // This is direction / |d|^3, so the magnitude falls as 1/d^2. Equal points give zero divided
    // by zero, which is NaN.
    return direction / ( (float)System.Math.Pow(direction.magnitude, 3) );
  }

  /// <summary>
  /// Returns the strongest attraction strength from specified point, in the direction of the point as focus.
  ///
  /// min_distance: argument of attraction function, at this stage we expect the (point) to pass between the intersection point and remote point (focus)
  /// </summary>
  public static float StrongestAttractionStrengthNearPoint(float minimal_distance)
  {
    // 1/d^2
    return (1 / (float)System.Math.Pow(minimal_distance, 2));
  }

  //------------------------
  //
  // INTERSECTION OPEATIONS
  //
  //

  /// <summary>
  /// In special cases of rectilinear intersections, most of the math bounded in this function!
  /// </summary>
  public static LocatedForce AttractionOfRectilinearIntersection(Vector2[] local, Vector2[] remote)
  {
    // This reads local[0] as the bottom-left corner and local[2] as the top-right corner of an
    // axis-aligned rectangle.
    float leftX = local[0].x;
    float botY = local[0].y;
    float rightX = local[2].x;
    float topY = local[2].y;

    // [] X [T->top][B->bottom][L->left][R->right]
    bool[] below = new bool[]{true, true, true, true};
    bool[] above = new bool[]{true, true, true, true};
    for(int index=0, end = remote.Length; index<end; ++index)
    {
      // below[d] stays true only if every remote vertex lies beyond edge d. If that holds for any
      // edge, the polygons cannot overlap. above[d] stays true only if every vertex is inside edge
      // d.
      below[Top] = below[Top] && remote[index].y > topY;
      above[Top] = above[Top] && remote[index].y < topY;
      below[Left] = below[Left] && remote[index].x < leftX;
      above[Left] = above[Left] && remote[index].x > leftX;
      below[Right] = below[Right] && remote[index].x > rightX;
      above[Right] = above[Right] && remote[index].x < rightX;
      below[Bottom] = below[Bottom] && remote[index].y < botY;
      above[Bottom] = above[Bottom] && remote[index].y > botY;
    }
    // An empty remote array leaves every flag true, so it returns zero force.
    if(below.Contains(true))
      return new LocatedForce(Vector2.zero, 0);
    else
    {
      // Built from the edges at remote[1], this equals the area of a parallelogram. It needs at
      // least four remote points, and its sign follows their winding. It is used only when remote
      // lies fully inside local.
      float S = MathOfIntersection.Cross2D(remote[0]-remote[1], remote[2]-remote[1]);
      return
        above.Contains(false) ? AttractionOfIntersection(local, remote) :
          (
            new LocatedForce((remote[0] + remote[1] + remote[2] + remote[3]) / 4, S)
          );
    }
  }

  /// <summary>
  /// Final version of magnet attractions.
  /// All cases manually resulted by intercommunication between AttractionOfPoint() and MagnetAttractionV3() in TestMath
  /// </summary>
  public static LocatedForce AttractionOfIntersection(Vector2[] local, Vector2[] remote)
  {
    // _iRes is a shared static buffer that every call overwrites. The result returned copies
    // values out of it.
    MathOfIntersection.SutherlandHodgmanEdges(local, remote, ref _iRes);

    if(_iRes.Count == 0)
      return new LocatedForce(Vector2.zero, 0);
    else
    {
      // step 1: surface center
      Vector2 c = Vector2.zero;
      foreach(Vector2 v2 in _iRes)
        c += v2;
      // The vertex average serves as the fan pivot. For a convex clip result it lies inside, so
      // each triangle is well formed.
      c /= _iRes.Count;

      // step 2: calculating body centroid by use of points and surface, also we can calculate total surface by addition.
      float totalSurface = 0;
      Vector2 total = Vector2.zero;

      // Starting from the last vertex closes the polygon, so the edge from last to first is
      // counted.
      Vector2 a = _iRes[_iRes.Count - 1];
      Vector2 aMinusC = a - c;
      // foreach uses List.Enumerator.
      foreach(Vector2 b in _iRes)
      {
        Vector2 bMinusC = b - c;

        // calculate triangle surface
        float S = MathOfIntersection.Cross2D(bMinusC,aMinusC);

        // summation: surface and...
        totalSurface += S;

        // summation: weight and location product
        total += S * (b + c + a);

        // next point setup
        a = b;
        aMinusC = bMinusC;
      }

      // calculating the center of intersection area
      total /= 3 * totalSurface;

      // final surface calculation
      totalSurface /= 2;
      return new LocatedForce(total, totalSurface);
    }
  }

  /// <summary>
  /// Calculates vector field attraction of specified points to specified rectangle.
  /// The local polygon is assumed to be convex. this assumption take some attraction calcualation method easier.
  /// Parameters:
  /// 	local:
  /// 		Specified polygon formation's protruded points are given to calculate attraction or repulsion from another simple polygon.
  ///
  /// 	remote:
  /// 		Specified point is the reflect source of target polygon.
  /// </summary>
  public static LocatedForce AttractionOfIntersection(Vector3[] local, Vector2[] remote)
  {
    // This is the same computation as the Vector2 overload, using the Vector3 clipping variant and
    // the shared _iRes buffer.
    MathOfIntersection.SutherlandHodgmanEdges(local, remote, ref _iRes);

    if(_iRes.Count == 0)
      return new LocatedForce(Vector2.zero, 0);
    else
    {
      // step 1: surface center
      Vector2 c = Vector2.zero;
      foreach(Vector2 v2 in _iRes)
        c += v2;
      c /= _iRes.Count;

      // step 2: calculating body centroid by use of points and surface, also we can calculate total surface by addition.
      float totalSurface = 0;
      Vector2 total = Vector2.zero;

      Vector2 a = _iRes[_iRes.Count - 1];
      Vector2 aMinusC = a - c;
      // foreach uses List.Enumerator.
      foreach(Vector2 b in _iRes)
      {
        Vector2 bMinusC = b - c;

        // calculate triangle surface
        float S = MathOfIntersection.Cross2D(bMinusC,aMinusC);

        // summation: surface and...
        totalSurface += S;

        // summation: weight and location product
        total += S * (b + c + a);

        // next point setup
        a = b;
        aMinusC = bMinusC;
      }

      // calculating the center of intersection area
      total /= 3 * totalSurface;

      // final surface calculation
      totalSurface /= 2;
      return new LocatedForce(total, totalSurface);
    }
  }
}
