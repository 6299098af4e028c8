/*
 * Defines a camera region made of two child boxes: an area that bounds where the camera centre may
 * go, and a limits box that bounds what the view may show, the two differing by the view's
 * half-extent at targetCameraDepth. _calculateExtensions measures that half-extent with a ray
 * through the camera's top-right pixel. LimitsToArea, AreaToLimits and _combineToArea derive one
 * box from the other or intersect them, and UpdateLimits caches world corners. Start waits for the
 * CameraController, builds or clips the area, then starts a once-a-second re-measure.
 * CalculatePoint clamps targets into the area, and Enter/Leave hand the rail to the controller.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class CameraRail : MonoBehaviour {
    /// <summary>
    /// Awake keeps this if already assigned, but always overwrites cameraArea and cameraLimits with
    /// whatever child lookup finds, possibly null.
    /// </summary>
    public CameraPlayerArea cameraPlayerArea;
    public CameraArea       cameraArea;
    public CameraLimits     cameraLimits;
    
    /// <summary>
    /// CalculatePoint puts the camera at z = -targetCameraDepth, and the extension is measured at
    /// this depth, so changing it makes UpdateLimits drop the cached extension.
    /// </summary>
    public float    targetCameraDepth       = 25;
    public Vector2  targetDisplacement      = Vector2.zero;
    public bool     tightCameraMode         = false;
    public bool     willSetCameraTightness  = false;
    public float    cameraTightness         = 0.15f;
    public bool     useGlobalLight          = false;
    public Color    targetColor             = new Color(0, 0, 0, 0);
    public float    targetIntensity         = 0;
    public bool     fastLightFade           = false;
    public bool     blacksOutAmbientLight   = false;
    public bool     activatesSunShafts      = false;
    /// <summary>
    /// Built once in Awake from targetDisplacement with z = 0; later edits to targetDisplacement
    /// don't reach it.
    /// </summary>
    [HideInInspector]
    public Vector3 displacement = new Vector3(); // cached for faster accses

    /// <summary>
    /// Each instance adds itself in Awake and removes itself in OnDestroy.
    /// </summary>
    [System.NonSerialized]
    private static List<CameraRail> allRails = new List<CameraRail>();

    /// <summary>
    /// Half the view's width and height on the plane at targetCameraDepth; doubled and added to an
    /// area size it gives the limits size, subtracted it goes back. Zero when the camera pose is
    /// unsuitable.
    /// </summary>
    private Vector3 upRightExtension;
    private float extensionDepth;
    /// <summary>
    /// Set only when _calculateExtensions succeeds; UpdateLimits publishes no corners while it is
    /// false.
    /// </summary>
    private bool cachedExtension = false;
    private BoxCollider _box; // used for fast acces to camera area
    /// <summary>
    /// While the collider is still null and an area exists, every access retries the lookup.
    /// </summary>
    protected BoxCollider box {
        get {
            if(!_box && cameraArea)
                _box = cameraArea.GetComponent<BoxCollider>();

            return _box;
        }

        set {
            _box = value;
        }
    }

    public void Awake() {
        allRails.Add(this);

        if(!cameraPlayerArea)
            cameraPlayerArea = GetComponentInChildren< CameraPlayerArea >();
        cameraArea = GetComponentInChildren< CameraArea >();
        cameraLimits = GetComponentInChildren< CameraLimits >();

        displacement = new Vector3(
            targetDisplacement.x,
            targetDisplacement.y,
            0
        );
    }
    
    /// <summary>
    /// In play mode this does nothing until CameraController.controller exists and is initialized,
    /// leaving the previous extension in place.
    /// </summary>
    public void _calculateExtensions() {
        CameraController controller = CameraController.controller;

        // can't calc if we didn't manage to have any camera
        if(Application.isPlaying && (!controller || !controller.initialized))
            return;

        Camera cam = controller.cam;

        /// raycast magic
        var pixelCorner = cam.ScreenPointToRay(new Vector3(cam.pixelWidth, cam.pixelHeight, 0));
        
        // Camera behind the plane looking toward +z: scaling the corner ray so its z travel equals
        // targetCameraDepth gives the corner's x/y offset there. A ray with z 0.5 and x 0.3 at
        // depth 25 gives factor 50 and x extension 15.
        if(pixelCorner.direction.z > 0 && pixelCorner.origin.z < 0) {
            float factor = targetCameraDepth / pixelCorner.direction.z;
            
            upRightExtension.x = factor * pixelCorner.direction.x;
            upRightExtension.y = factor * pixelCorner.direction.y;

            extensionDepth = targetCameraDepth;
            cachedExtension = true;
            return;
        } else if(pixelCorner.direction.z < 0 && pixelCorner.origin.z > 0) {
            float factor = targetCameraDepth / pixelCorner.direction.z;
            
            upRightExtension.x = -factor * pixelCorner.direction.x;
            upRightExtension.y = factor * pixelCorner.direction.y;

            extensionDepth = targetCameraDepth;
            cachedExtension = true;
            return;
        } else {
            // Any other pose yields a zero extension; cachedExtension keeps its previous value,
            // and the log is skipped while the controller reports itself displaced.
            if(!controller.displaced)
                Debug.Log(cam.gameObject.name + " is not suitable to calculate limits", cam);
            
            upRightExtension = Vector3.zero; // empty
        }
    }

    /// <summary>
    /// Assume the limits are larger than the area,
    /// creates a bounding area.
    /// </summary>
    public void LimitsToArea() {
        // do we have limits to create an area from?
        if(!cameraLimits)
            Debug.Log("Cannot produce area without a camera limits");
        else {
            // create camera area if necessary
            GameObject areaObj;
            // A missing area is created as a trigger child at the rail's origin, on the rail's
            // layer.
            if(!cameraArea) {
                areaObj = new GameObject( "CameraArea" );
                areaObj.transform.parent = transform;

                cameraArea = (CameraArea)areaObj.AddComponent("CameraArea");
                areaObj.collider.isTrigger = true;
                areaObj.layer = gameObject.layer;

                areaObj.transform.localPosition = Vector3.zero;
            }

            // recalculate extensions
            _calculateExtensions();

            // Sizes below use the extension just refreshed; if the pose was unsuitable it is zero
            // and the area gets the limits' size.
            BoxCollider limitsCollider  = cameraLimits.GetComponent<BoxCollider>();
            BoxCollider areaCollider    = cameraArea.GetComponent<BoxCollider>();
            
            var limitsColliderCenterPos = Vector3.Scale(limitsCollider.transform.lossyScale, 
                                                         limitsCollider.center);
            // World size of the limits: its local scale times collider size times the rail's lossy
            // scale.
            var colliderDims = Vector3.Scale(limitsCollider.transform.localScale, limitsCollider.size);
            var scaledColliderDims = Vector3.Scale(transform.lossyScale, colliderDims);

            areaCollider.transform.position = limitsCollider.transform.position + limitsColliderCenterPos;
            // Size one lets the area's transform scale alone define its extent.
            areaCollider.size               = Vector3.one;

            // The camera centre may go only where the whole view stays inside the limits, so each
            // side shrinks by one extension, clamped at zero, then becomes a local scale. Limits
            // 40 wide with extension 15 and rail scale 1 give 10; extension 25 clamps to 0.
            var xdiff = Mathf.Max(0, (scaledColliderDims.x - upRightExtension.x * 2)) / transform.lossyScale.x;
            cameraArea.transform.localScale = new Vector3(
                xdiff,
                cameraArea.transform.localScale.y,
                cameraArea.transform.localScale.z);
            
            var ydiff = Mathf.Max(0, (scaledColliderDims.y - upRightExtension.y * 2)) / transform.lossyScale.y;
            cameraArea.transform.localScale = new Vector3(
                cameraArea.transform.localScale.x,
                ydiff,
                cameraArea.transform.localScale.z);
        }
    }

    /// <summary>
    /// Assume the area is smaller than the limits,
    /// creates a limit area
    /// </summary>
    public void AreaToLimits() {
        // do we have an area to create limits from?
        if(!cameraArea)
            Debug.Log("Cannot produce limits without a camera area");
        else {
            // create camera limits if necessary
            GameObject limitsObj;
            if(!cameraLimits) {
                limitsObj = new GameObject( "CameraLimits" );
                limitsObj.transform.parent = transform;

                cameraLimits = (CameraLimits)limitsObj.AddComponent("CameraLimits");
                limitsObj.collider.isTrigger = true;
                limitsObj.layer = gameObject.layer;

                limitsObj.transform.localPosition = Vector3.zero;
            }

            // recalculate extensions

            _calculateExtensions();

            // calculate sizes
            BoxCollider limitsCollider  = cameraLimits.GetComponent<BoxCollider>();
            BoxCollider areaCollider    = cameraArea.GetComponent<BoxCollider>();

            var areaColliderCenterPos   = Vector3.Scale(areaCollider.transform.lossyScale,
                                                        areaCollider.center);
            var colliderDims            = Vector3.Scale(transform.lossyScale,
                                                        Vector3.Scale(areaCollider.transform.localScale, areaCollider.size));
            // Inverse of LimitsToArea: an area 10 wide with extension 15 gives limits 40 wide.
            var limitsDims              = colliderDims + upRightExtension * 2;

            limitsCollider.transform.position   = areaCollider.transform.position + areaColliderCenterPos;
            limitsCollider.size                 = Vector3.one;

            var xdiff = limitsDims.x / transform.lossyScale.x;
            cameraLimits.transform.localScale = new Vector3(
                xdiff,
                cameraLimits.transform.localScale.y,
                cameraLimits.transform.localScale.z);

            var ydiff = limitsDims.y / transform.lossyScale.y;
            cameraLimits.transform.localScale = new Vector3(
                cameraLimits.transform.localScale.x,
                ydiff,
                cameraLimits.transform.localScale.z);
        }
    }

    /// <summary>
    /// Uses the camera limits information and camera area information to
    /// create an updated camera area. Isn't smart about exclusive areas
    /// </summary>
    public void _combineToArea() {
        // Needs both cameraLimits and cameraArea; Start calls it only after LimitsToArea has
        // supplied a missing area.
        BoxCollider limitsCollider          = cameraLimits.GetComponent<BoxCollider>();
        BoxCollider areaCollider            = cameraArea.GetComponent<BoxCollider>();

        var limitsColliderCenterPos         = Vector3.Scale(limitsCollider.transform.lossyScale,
                                                             limitsCollider.center);
        var areaColliderCenterPos           = Vector3.Scale(areaCollider.transform.lossyScale,
                                                             areaCollider.center);
        var limitsColliderDims              = Vector3.Scale(transform.lossyScale,
                                                             Vector3.Scale(limitsCollider.transform.localScale, limitsCollider.size));

        // Range the camera centre may cover inside the limits: limits shrunk by one extension per
        // side, clamped at zero.
        var scaledLimitsColliderDims        = new Vector3(
			Mathf.Max(0, (limitsColliderDims.x - upRightExtension.x * 2)),
			Mathf.Max(0, (limitsColliderDims.y - upRightExtension.y * 2)),
			1);

        var areaColliderDims                = Vector3.Scale(transform.lossyScale,
                                                             Vector3.Scale(areaCollider.transform.localScale, areaCollider.size));
       
        // Each edge is the tighter of the two boxes, giving their overlap. Limits centred at 0, 40
        // wide with extension 15, allow [-5, 5]; an area spanning [-8, 2] becomes [-5, 2], width
        // 7, centre -1.5.
        var min_x                           = Mathf.Max(limitsCollider.transform.position.x + limitsColliderCenterPos.x - scaledLimitsColliderDims.x * 0.5f,
                                            Mathf.Max(areaCollider.transform.position.x + areaColliderCenterPos.x - areaColliderDims.x * 0.5f));
        
        var max_x                           = Mathf.Min(limitsCollider.transform.position.x + limitsColliderCenterPos.x + scaledLimitsColliderDims.x * 0.5f,
                                            Mathf.Min(areaCollider.transform.position.x + areaColliderCenterPos.x + areaColliderDims.x * 0.5f));
        
        var min_y                           = Mathf.Max(limitsCollider.transform.position.y + limitsColliderCenterPos.y - scaledLimitsColliderDims.y * 0.5f,
                                            Mathf.Max(areaCollider.transform.position.y + areaColliderCenterPos.y - areaColliderDims.y * 0.5f));
        
        var max_y                           = Mathf.Min(limitsCollider.transform.position.y + limitsColliderCenterPos.y + scaledLimitsColliderDims.y * 0.5f,
                                            Mathf.Min(areaCollider.transform.position.y + areaColliderCenterPos.y + areaColliderDims.y * 0.5f));


        var final_width = (max_x - min_x) / transform.lossyScale.x;
        var final_height =  max_y - min_y;

        var final_scale = new Vector3(final_width, final_height / transform.lossyScale.y, 1);
        // The area moves to the overlap's centre with world z set to 0.
        var final_position = new Vector3(
			(max_x + min_x) * 0.5f,
			(max_y + min_y) * 0.5f,
			0);

        areaCollider = cameraArea.GetComponent<BoxCollider>();

        areaCollider.size = Vector3.one;
        cameraArea.transform.position = final_position;
        cameraArea.transform.localScale = final_scale;
    }

    /// <summary>
    /// Precalculates limits information associated with this camera rail
    /// </summary>
    private Vector3 _upRightLimit;

    public Vector3 upRightLimit {
        get {
            return _upRightLimit;
        }
    }

    private Vector3 _lowLeftLimit;

    public Vector3 lowLeftLimit {
        get {
            return _lowLeftLimit;
        }
    }

    /// <summary>
    /// When false, the corner properties keep the values from the last successful UpdateLimits.
    /// </summary>
    private bool _limitsAvailable;

    public bool limitsAvailable {
        get {
            return _limitsAvailable;
        }
    }

    public void UpdateLimits() {
        // A depth change clears the cache until _calculateExtensions runs again, as the
        // SyncUpRightExtension loop does.
        cachedExtension &= (targetCameraDepth == extensionDepth); // update if our depth changed

        if(cachedExtension && cameraArea) {
            BoxCollider areaCollider = cameraArea.GetComponent<BoxCollider>();

            var areaColliderCenterPos   = Vector3.Scale(areaCollider.transform.lossyScale,
                                                        areaCollider.center);
            var colliderDims            = Vector3.Scale(transform.lossyScale,
                                                        Vector3.Scale(areaCollider.transform.localScale, areaCollider.size));
            // Same growth as AreaToLimits, but only the corners are stored.
            var limitsDims              = colliderDims + upRightExtension * 2;
            
            _upRightLimit = new Vector3(
                areaCollider.transform.position.x + areaColliderCenterPos.x + limitsDims.x * 0.5f,
                areaCollider.transform.position.y + areaColliderCenterPos.y + limitsDims.y * 0.5f,
                0);

            _lowLeftLimit = new Vector3(
                areaCollider.transform.position.x + areaColliderCenterPos.x - limitsDims.x * 0.5f,
                areaCollider.transform.position.y + areaColliderCenterPos.y - limitsDims.y * 0.5f,
                0);

            _limitsAvailable = true;
        } else if(cachedExtension && cameraLimits) {
            // Without an area the limits box is used directly, measured with its own lossy scale
            // and widened to at least two extensions so it is never smaller than the view.
            BoxCollider limitsCollider          = cameraLimits.GetComponent<BoxCollider>();

            var limitsColliderCenterPos         = Vector3.Scale(limitsCollider.transform.lossyScale,
                                                             limitsCollider.center);
            
            var limitsColliderDims              = Vector3.Scale(limitsCollider.transform.lossyScale,
                                                             limitsCollider.size);
            
            var maxedLimitsColliderDims              = Vector3.Max(limitsColliderDims, upRightExtension * 2);
            
            _upRightLimit = new Vector3(
                limitsCollider.transform.position.x + limitsColliderCenterPos.x + maxedLimitsColliderDims.x * 0.5f,
                limitsCollider.transform.position.y + limitsColliderCenterPos.y + maxedLimitsColliderDims.y * 0.5f,
                0);

            _lowLeftLimit = new Vector3(
                limitsCollider.transform.position.x + limitsColliderCenterPos.x - maxedLimitsColliderDims.x * 0.5f,
                limitsCollider.transform.position.y + limitsColliderCenterPos.y - maxedLimitsColliderDims.y * 0.5f,
                0);

            _limitsAvailable = true;
        } else _limitsAvailable = false;
    }

    /// <summary>
    /// Overrides that skip this base call start no refresh loop.
    /// </summary>
    public virtual void Initialize() {
        StartCoroutine( SyncUpRightExtension() );
    }

    /// <summary>
    /// Example: target (12, 3, 0), area bounds -5..5 on x and y, depth 25 gives (5, 3, -25); throws
    /// without a camera area.
    /// </summary>
    public virtual Vector3 CalculatePoint(Vector3 target) {
        var finalPosition = box.ClosestPointOnBounds(target);
        finalPosition.z = -targetCameraDepth;

        return finalPosition;
    }

    /// <summary>
    /// Polls each frame, since _calculateExtensions does nothing before the controller is
    /// initialized.
    /// </summary>
    public IEnumerator  Start() {
        while(!CameraController.controller || !CameraController.controller.initialized)
            yield return null;

        _calculateExtensions();
        // The extension must be measured, and an area must exist, before _combineToArea clips it.
        if(cameraLimits && !cameraArea)
            LimitsToArea();
        if(cameraLimits)
            _combineToArea();

        Initialize();
    }

    /// <summary>
    /// Loops without end, re-measuring each second so camera or resolution changes reach the
    /// extension.
    /// </summary>
    public IEnumerator  SyncUpRightExtension() {
        while(true) {
            yield return new WaitForSeconds(1);
            
            _calculateExtensions();
        }
    }

    /// <summary>
    /// LimitsToArea only logs when limits are missing too, so the controller may still get a rail
    /// without an area.
    /// </summary>
    public void Enter() {
        if(!cameraArea)
            LimitsToArea();

        CameraController.EnterRail(this);
    }

    public void Leave() {
        CameraController.LeaveRail(this);
    }

    public void OnDestroy() {
        allRails.Remove(this);
        Leave();
    }

    public void OnDrawGizmos() {
        Gizmos.DrawIcon(transform.position, "CameraRail.png", true);
    }
}
