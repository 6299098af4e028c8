/*
 * Camera rail that snaps the target to the nearest point on its box and sets depth from the
 * target's horizontal place across the camera area, from bottomDepth at the low-x edge to topDepth
 * at the high-x edge.
 */
using UnityEngine;

[System.Serializable]
public class CameraRailWithHorizontalDepthGradient : CameraRail {
    public float topDepth = 45;
    public float bottomDepth = 25;

    private float top;
    private float bottom;

    public override void Initialize() {
        base.Initialize();

        Transform trans = cameraArea.transform;
        Vector3 scale = trans.localScale;
        Vector3 pos = trans.localPosition;

        float mod = scale.x * box.size.x * 0.5f;
        float center = pos.x + scale.x * box.center.x;

        top = center + mod;
        bottom = center - mod;
    }

    public override Vector3 CalculatePoint(Vector3 target) {
        Vector3 targetX = box.ClosestPointOnBounds(target);

        Vector3 targetPosition = transform.InverseTransformPoint(target);

        // Example: with bottom -5, top 5 and a local target x of 0, alpha is 0.5 and z becomes -35
        // with the defaults.
        float alpha = Mathf.InverseLerp(bottom, top, targetPosition.x);

        targetX.z = -Mathf.Lerp(bottomDepth, topDepth, alpha);

        return targetX;
    }
}
