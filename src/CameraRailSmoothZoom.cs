/*
 * Camera rail that returns the nearest point on its box, with depth taken from where zoomPosition
 * sits between the camera area's bottom and top edges rather than from the target.
 */
using UnityEngine;

[System.Serializable]
public class CameraRailSmoothZoom : CameraRail {
    public float zoomPosition;
    public float endDepth = 45;
    public float startDepth = 25;

    private float top;
    private float bottom;

    public override void Initialize() {
        base.Initialize();

        Transform trans = cameraArea.transform;
        Vector3 scale = trans.localScale;
        Vector3 pos = trans.localPosition;

        // mod is half the scaled box height, so top and bottom are the box edges around its scaled
        // center.
        float mod = scale.y * box.size.y * 0.5f;
        float center = pos.y + scale.y * box.center.y;

        top = center + mod;
        bottom = center - mod;
    }

    public override Vector3 CalculatePoint(Vector3 target) {
        Vector3 targetX = box.ClosestPointOnBounds(target);
        
        // zoomPosition at bottom gives z = -startDepth and at top gives z = -endDepth; InverseLerp
        // clamps values outside that range.
        float alpha = Mathf.InverseLerp(bottom, top, zoomPosition);

        targetX.z = -Mathf.Lerp(startDepth, endDepth, alpha);

        return targetX;
    }
}
