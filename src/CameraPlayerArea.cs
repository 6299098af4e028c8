/*
 * Links a box trigger area to a CameraRail: the first player entering calls Enter on the rail, and
 * the last player escaping or dying calls Leave. In the editor it caches the box's world corners,
 * center and size, and draws them as a green outline with a translucent cube.
 */
using System;
using UnityEngine;
using Boo.Lang;
using Boo.Lang.Runtime;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class CameraPlayerArea : BasicPlayerArea
{
  /// <summary>
  /// If left unassigned, Awake takes this from the parent transform.
  /// </summary>
  public CameraRail rail;
  /// <summary>
  /// The matrix the cached gizmo data was built for; a change triggers a rebuild.
  /// </summary>
  [NonSerialized]
  private Matrix4x4 appliedMat4x4;
  [NonSerialized]
  private Vector2[] corners;
  [NonSerialized]
  private Vector2 dimensions;
  [NonSerialized]
  private Vector3 center;

  public override void Awake()
  {
    if (!rail)
      rail = (CameraRail) this.transform.parent.GetComponent<CameraRail>();
  }

  public override void OnFirstPlayerEnter() => this.rail.Enter();

  public override void OnLastPlayerEscaped() => this.rail.Leave();

  public override void OnLastPlayerDead() => this.rail.Leave();

  public override void OnDrawGizmos()
  {
    if ((Array) this.corners == null || this.appliedMat4x4 != this.localTransform.localToWorldMatrix)
    {
      this.appliedMat4x4 = this.localTransform.localToWorldMatrix;
      this.corners = MathOfPlanes.GetVertsFromBox((MonoBehaviour) this);
      // Corners 0 and 2 are treated as opposite, so their midpoint is the center; this and the
      // size use the local corners, so they must run before the loop below converts them.
      this.center =
        this.transform.TransformPoint((Vector3) (((Vector2) this.corners[0] + (Vector2) this.corners[2]) / 2f));
      // For example, corners (-0.5,-0.5) and (0.5,0.5) with lossyScale (4,2) give (4,2).
      this.dimensions = Vector2.Scale((Vector2) this.transform.lossyScale,
        (Vector2) this.corners[2] - (Vector2) this.corners[0]);
      IEnumerator enumerator = Builtins.enumerate((object) this.corners).GetEnumerator();
      try
      {
        while (enumerator.MoveNext())
        {
          // Each item is an index-value pair; only the index is used to convert that corner to
          // world space in place.
          object[] pair = (object[]) enumerator.Current;
          object index = (object) pair[0];
          Vector2 p = (Vector2) pair[1];
          Vector2[] target;
          int slot;
          (target = this.corners)[slot = RuntimeServices.NormalizeArrayIndex((Array) target, RuntimeServices.UnboxInt32(index))] =
            (Vector2) this.transform.TransformPoint((Vector3) this.corners[
              RuntimeServices.NormalizeArrayIndex((Array) this.corners, RuntimeServices.UnboxInt32(index))]);
        }
      }
      finally
      {
        (enumerator as IDisposable)?.Dispose();
      }
    }

    Gizmos.color = Color.green;
    Gizmos.DrawLine((Vector3) this.corners[0], (Vector3) this.corners[1]);
    Gizmos.DrawLine((Vector3) this.corners[1], (Vector3) this.corners[2]);
    Gizmos.DrawLine((Vector3) this.corners[2], (Vector3) this.corners[3]);
    Gizmos.DrawLine((Vector3) this.corners[3], (Vector3) this.corners[0]);
    Gizmos.color = new Color(0.0f, 0.5f, 0.0f, 0.2f);
    // The size is 2D, so the cube has zero depth.
    Gizmos.DrawCube(this.center, (Vector3) this.dimensions);
  }
}
