/*
 * Camera rail that snaps the target to the nearest point on its box and sets depth from the
 * target's vertical place across the camera area, from bottomDepth at the lower edge to topDepth
 * at the upper edge.
 */
using UnityEngine;

[System.Serializable]
public class CameraRailWithVerticalDepthGradient : CameraRail {
    public float topDepth = 45;
    public float bottomDepth = 25;

    private float top;
    private float bottom;
    
    public override void Initialize() {
        base.Initialize();

        Transform trans = cameraArea.transform;
        Vector3 scale = trans.localScale;
        Vector3 pos = trans.localPosition;

        float mod = scale.y * box.size.y * 0.5f;
        float center = pos.y + scale.y * box.center.y;

        top = center + mod;
        bottom = center - mod;
    }

    public override Vector3 CalculatePoint(Vector3 target) {
        Vector3 targetX = box.ClosestPointOnBounds(target);

        Vector3 targetPosition = transform.InverseTransformPoint(target);

        // Example: with bottom 0, top 10 and a local target y of 10, alpha is 1 and z becomes -45
        // with the defaults.
        float alpha = Mathf.InverseLerp(bottom, top, targetPosition.y);

        targetX.z = -Mathf.Lerp(bottomDepth, topDepth, alpha);

        return targetX;
    }
}
