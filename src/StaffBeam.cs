/*
 * Draws a beam from the staff as four animated tile sprites (start, body, end and splash) grouped
 * under one parent object scaled by 3 in x and y. CreateBeam builds this hierarchy, fetches the
 * shared materials on first use and performs the first Raycast. Callers then call Raycast again to
 * move the beam; it swaps keys and materials when the charge changes and calls Reposition to lay
 * the pieces between origin and the hit. Destroying the StaffBeam component also destroys the
 * whole parent group.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
[System.Serializable]
public class StaffBeam : MonoBehaviour {
    [NonSerialized]
    public static float range = 50f;
    /// <summary>
    /// Uniform x and y scale of the beam parent; Reposition divides the body length by it and uses
    /// it to offset the end sprite.
    /// </summary>
    [NonSerialized]
    private static float scale = 3f;

    /// <summary>
    /// Each key array is indexed by the integer value of Charge, so its three entries must follow
    /// that enum's order.
    /// </summary>
    [NonSerialized]
    private static string[] startKeys = new string[] {
        "StaffBeamStartRed",
        "StaffBeamStartBlue",
        "StaffBeamStartBlack"
    };
    
    [NonSerialized]
    private static string[] beamKeys = new string[] {
        "StaffBeamRed",
        "StaffBeamBlue",
        "StaffBeamBlack"
    };
    
    [NonSerialized]
    private static string[] endKeys = new string[] {
        "StaffBeamEndRed",
        "StaffBeamEndBlue",
        "StaffBeamEndBlack"
    };
    
    [NonSerialized]
    private static string[] endSplashKeys = new string[] {
        "StaffBeamSplashRed",
        "StaffBeamSplashBlue",
        "StaffBeamSplashBlack"
    };
    
    /// <summary>
    /// Filled by PreloadMaterials at the same indexes as the key arrays and shared by every beam.
    /// </summary>
    [NonSerialized]
    private static Material[] startKeysMaterials;
    
    [NonSerialized]
    private static Material[] beamKeysMaterials;
    
    [NonSerialized]
    private static Material[] endKeysMaterials;
    
    [NonSerialized]
    private static Material[] endSplashMaterials;
    
    private Vector3 origin;
    private Vector3 target;
    
    private AutotileAnimation startAnimation;
    private AutotileAnimation beamAnimation;
    private AutotileAnimation endAnimation;
    private AutotileAnimation endSplashAnimation;
    
    private MeshRenderer startAnimationRend;
    private MeshRenderer beamAnimationRend;
    private MeshRenderer endAnimationRend;
    private MeshRenderer endSplashAnimationRend;
    
    private Transform startTransform;
    private Transform beamTransform;
    private Transform endTransform;
    private Transform endSplashTransform;
    
    private Charge appliedCharge;
    
    private GameObject parent;

    /// <summary>
    /// Set while rays return a zero hit distance, so the warning is logged only once per run of
    /// failures.
    /// </summary>
    public bool raycastFail;

    public static StaffBeam CreateBeam(Transform parent,Vector3 offsetScale, Vector3 origin, Vector3 direction, ref RaycastHit hit, Charge charge) {
        // Any null array triggers a full reload; after that, every later beam reuses the shared
        // materials.
        if (startKeysMaterials == null || beamKeysMaterials == null || endKeysMaterials == null || endSplashMaterials == null) PreloadMaterials();
        
        GameObject beamParent = new GameObject("BeamParent");
        Transform beamParentTransform = beamParent.transform;
        beamParentTransform.parent = parent;
        beamParentTransform.localScale = new Vector3(scale, scale, 1);
        
        GameObject startObj = new GameObject("Start");
        startObj.transform.parent = beamParentTransform;
        startObj.transform.localScale = Vector3.one;
        
        GameObject beamObj = new GameObject("Beam");
        beamObj.transform.parent = beamParentTransform;
        beamObj.transform.localScale = Vector3.one;
        
        GameObject endObj = new GameObject("End");
        endObj.transform.parent = beamParentTransform;
        endObj.transform.localScale = Vector3.one;
        
        GameObject endSplashObj = new GameObject("EndSplash");
        endSplashObj.transform.parent = beamParentTransform;
        endSplashObj.transform.localScale = Vector3.one;
        
        AutotileAnimation startAnimation = startObj.AddComponent<AutotileAnimation>();
        AutotileAnimation beamAnimation = beamObj.AddComponent<AutotileAnimation>();
        AutotileAnimation endAnimation = endObj.AddComponent<AutotileAnimation>();
        AutotileAnimation endSplashAnimation = endSplashObj.AddComponent<AutotileAnimation>();
        
        startAnimation.tilesetKey = startKeys[(int) charge];
        startObj.renderer.material = startKeysMaterials[(int) charge];
        startAnimation.bypass_cache = true;
        startAnimation.Reset();
        
        beamAnimation.tilesetKey = beamKeys[(int) charge];
        beamObj.renderer.material = beamKeysMaterials[(int) charge];
        beamAnimation.squeezeMode = SqueezeMode.Squeeze;
        beamAnimation.bypass_cache = true;
        beamAnimation.useCorner = AutotileBaseCorner.Horizontal;
        beamAnimation.Reset();
        
        endAnimation.tilesetKey = endKeys[(int) charge];
        endObj.renderer.material = endKeysMaterials[(int) charge];
        endAnimation.bypass_cache = true;
        endAnimation.Reset();
        
        endSplashAnimation.tilesetKey = endSplashKeys[(int) charge];
        endSplashObj.renderer.material = endSplashMaterials[(int) charge];
        endSplashAnimation.bypass_cache = true;
        endSplashAnimation.Reset();
        
        // The StaffBeam sits on the body child but keeps a reference to the parent, so OnDestroy
        // can remove the sibling sprites too.
        StaffBeam beam = beamObj.AddComponent<StaffBeam>();
        beam.appliedCharge = charge;
        beam.parent = beamParent;
        beam.startAnimation = startAnimation;
        beam.startAnimationRend = (MeshRenderer) startAnimation.renderer;
        beam.beamAnimation = beamAnimation;
        beam.beamAnimationRend = (MeshRenderer) beamAnimation.renderer;
        beam.endAnimation = endAnimation;
        beam.endAnimationRend = (MeshRenderer) endAnimation.renderer;
        beam.endSplashAnimation = endSplashAnimation;
        beam.endSplashAnimationRend = (MeshRenderer) endSplashAnimation.renderer;
        beam.startTransform = startObj.transform;
        beam.beamTransform = beamObj.transform;
        beam.endTransform = endObj.transform;
        beam.endSplashTransform = endSplashObj.transform;
        
        // The first placement happens here, so the returned beam is already positioned.
        beam.Raycast(offsetScale, origin, direction, ref hit, charge);
        return beam;
    }

    /// <summary>
    /// Relies on the material arrays that CreateBeam loads, and charge must index their three
    /// entries.
    /// </summary>
    public void SwitchCharge(Charge charge) {
        startAnimation.tilesetKey = startKeys[(int) charge];
        startAnimationRend.material = startKeysMaterials[(int) charge];
        beamAnimation.tilesetKey = beamKeys[(int) charge];
        beamAnimationRend.material = beamKeysMaterials[(int) charge];
        endAnimation.tilesetKey = endKeys[(int) charge];
        endAnimationRend.material = endKeysMaterials[(int) charge];
        endSplashAnimation.tilesetKey = endSplashKeys[(int) charge];
        endSplashAnimationRend.material = endSplashMaterials[(int) charge];
    }

    public void OnDestroy() {
        Destroy(parent);
    }

    public void Raycast(Vector3 offsetScale, Vector3 origin, Vector3 direction, ref RaycastHit hit, Charge charge) {
        Raycast(offsetScale, origin, direction, ref hit, charge, 4609);
    }
    
    public void Raycast(Vector3 offsetScale, Vector3 origin, Vector3 direction, ref RaycastHit hit, Charge charge, int layerMask) {
        // Materials change only when the charge differs, so repeated calls with the same charge
        // skip the reassignments.
        if (appliedCharge != charge) {
            appliedCharge = charge;
            SwitchCharge(charge);
        }

        Quaternion rightAngleRot = Quaternion.AngleAxis(90, Vector3.forward);
        
        // Yields ten offsets perpendicular to direction, spread evenly from -0.5 to +0.5 times its
        // length: i=0 gives -0.5 and i=9 gives +0.5.
        IEnumerable<Vector3> Shifted() {
            for (int i = 0; i < 10; i++) {
                yield return rightAngleRot * direction * (i / 9f - 0.5f);
            }
        }

        float raycastDistance = 50f;
        bool success = false;
        
        // Each hit shortens raycastDistance to that hit, so later rays search only nearer ground
        // and the beam stops at the closest hit across its width. A zero-distance hit sets the
        // distance to 0 and skips the remaining rays.
        foreach (Vector3 shift in Shifted()) {
            if (raycastDistance != 0) {
                success = Physics.Raycast(origin + shift, direction, out hit, raycastDistance, layerMask);
                if (success) raycastDistance = hit.distance;
                if (success) Debug.DrawLine(origin + shift, hit.point, Color.red, 0.4f);
            }
        }
        // The final centre ray, cast only as far as the shortest side hit, supplies the hit
        // returned through hit; if it misses, target is origin plus raycastDistance along
        // direction. Example: side hits at 12 and 8 and a centre miss put the target 8 units out
        // for a unit direction.
        if (raycastDistance != 0) {
            success = Physics.Raycast(origin, direction, out hit, raycastDistance, layerMask);
        }

        if (success) target = hit.point;
        else target = origin + raycastDistance * direction;

        if (raycastDistance != 0) {
            raycastFail = false;
            Reposition(offsetScale, origin, target);
            beamAnimation.Refresh();
        } else {
            // A zero distance leaves the beam where it was, and the warning is logged once until a
            // later call succeeds.
            if (!raycastFail) Debug.Log("Raycast failed. Player might be standing within a collider which rays would hit.", hit.rigidbody);
            raycastFail = true;
        }
    }
    public void Reposition(Vector3 offsetScale, Vector3 origin, Vector3 target) {
        Vector3 right = new Vector3(offsetScale.x, 0, 0);
        // Vector3.Angle is unsigned (0 to 180), so the sign comes from whether target is more than
        // 0.01 below origin; rot2 also multiplies the angle by offsetScale.x, so its sign follows
        // facing.
        float rotation = Vector3.Angle(right,target - origin);
        if (target.y < origin.y - 0.01f) rotation *= -1;
        Quaternion rot = Quaternion.AngleAxis(rotation, Vector3.forward);
        Quaternion rot2 = Quaternion.AngleAxis(offsetScale.x * rotation, Vector3.forward);

        // Squared distance, where 0.49 is 0.7 squared: under 0.7 units only the splash shows,
        // under 1 unit the body and splash show, and otherwise all four pieces show.
        float distanceToEnd = (origin - target).sqrMagnitude;
        if (distanceToEnd < 0.49f) {
            startAnimationRend.enabled = false;
            beamAnimationRend.enabled = false;
            endAnimationRend.enabled = false;
            endSplashAnimationRend.enabled = true;
        } else if (distanceToEnd < 1f) {
            startAnimationRend.enabled = false;
            beamAnimationRend.enabled = true;
            endAnimationRend.enabled = false;
            endSplashAnimationRend.enabled = true;
        } else {
            startAnimationRend.enabled = true;
            beamAnimationRend.enabled = true;
            endAnimationRend.enabled = true;
            endSplashAnimationRend.enabled = true;
        }

        //beam
        Vector3 offsetByRot = rot * new Vector3(offsetScale.x * 0.55f, 0f, 0f);
        // The start is pushed 0.55 times offsetScale.x along the beam but with y zeroed, so it
        // moves only horizontally; the shorter span sets the body length.
        offsetByRot.y = 0;
        origin += offsetByRot;
        Vector3 midlleAddPos = Vector3.Lerp(origin, target, 0.5f);
        beamTransform.position = midlleAddPos;
        beamTransform.rotation = rot;
        // Divided by scale because the parent already scales x by 3; a 9 unit span gives a local x
        // of 3.
        beamTransform.localScale = new Vector3((origin - target).magnitude / scale, 1f, 1f);

        //start particle
        startTransform.position = origin;
        startTransform.rotation = rot;
        startAnimation.RewriteUVsHack();

        //finish particle
        endTransform.position = target + rot2 * new Vector3(scale * offsetScale.x * 0.5f, 0, 0);
        endTransform.rotation = rot;
        endAnimation.RewriteUVsHack();

        // finish split particle
        endSplashTransform.position = target + rot2 * new Vector3(-0.4f * offsetScale.x, 0, 0);
        endSplashTransform.rotation = rot;
        endSplashAnimation.RewriteUVsHack();
    }
    /// <summary>
    /// Looks up each key in AutotileConfig.config.animationSets and stores its material at the same
    /// index as the key.
    /// </summary>
    public static void PreloadMaterials() {
        startKeysMaterials = new Material[StaffBeam.startKeys.Length];
        for (int i = 0, max = StaffBeam.startKeys.Length; i < max; i++) startKeysMaterials[i] = AutotileConfig.config.animationSets[startKeys[i]].material;
        
        beamKeysMaterials = new Material[StaffBeam.beamKeys.Length];
        for (int i = 0, max = StaffBeam.beamKeys.Length; i < max; i++) beamKeysMaterials[i] = AutotileConfig.config.animationSets[beamKeys[i]].material;
        
        endKeysMaterials = new Material[StaffBeam.endKeys.Length];
        for (int i = 0, max = StaffBeam.endKeys.Length; i < max; i++) endKeysMaterials[i] = AutotileConfig.config.animationSets[endKeys[i]].material;
        
        endSplashMaterials = new Material[StaffBeam.endSplashKeys.Length];
        for (int i = 0, max = StaffBeam.endSplashKeys.Length; i < max; i++) endSplashMaterials[i] = AutotileConfig.config.animationSets[endSplashKeys[i]].material;
    }
}
