/*
 * Draws a beam that starts half a unit below this transform and points along its local down axis.
 * It ends at the first raycast hit within 50 units, or at that full length if nothing is hit. The
 * beam is a separate unparented object, so DestroyBeam and OnDestroy remove it explicitly.
 */
using UnityEngine;
using System;
[System.Serializable]
public class OrbBeam : MonoBehaviour {
	private Vector3 origin, target;
	private AutotileAnimation beamInstance;
	
	public void CreateBeam()
	{
		GameObject beam = new GameObject("Beam");
		beamInstance = beam.AddComponent<AutotileAnimation>();
		beamInstance.tilesetKey = "OrbBeam";
		beamInstance.renderer.material = AutotileConfig.config.animationSets["OrbBeam"].material;
		beamInstance.useCorner = AutotileBaseCorner.None;
		beamInstance.Reset();
		
		// Positions the beam at once, so it does not appear untransformed before the next frame.
		Update();
	}
	
	public void OnDestroy()
	{
		if (beamInstance)
			DestroyBeam();
	}
	
	public void DestroyBeam()
	{
		if (beamInstance)
			Destroy(beamInstance.gameObject);	
	}
	
	public void Raycast()
	{
		RaycastHit hit = new RaycastHit();
		origin = Origin();

		// The fixed layer mask selects which layers can stop the beam.
		if (Physics.Raycast(origin, transform.rotation * Vector3.down, out hit, 50f, -2309))
			target = hit.point;
		else
			target = origin + 50f * (transform.rotation * Vector3.down);
	}
	
	public Vector3 Origin()
	{
		return transform.TransformPoint(new Vector3(0, -0.5f));	
	}
	
	public void Update()
	{
		if (beamInstance)
		{
			Raycast();
			
			// The tile is centred between the two ends and its x axis is aimed along the beam. For
			// example, origin (0,0) and hit (0,-10) give position (0,-5) and an x scale of 10.
			beamInstance.transform.position = Vector3.Lerp(origin, target, 0.5f);
			beamInstance.transform.rotation = Quaternion.FromToRotation(Vector3.right, target - origin);
			
			float diff = (origin - target).magnitude;
			
			Vector3 scale = beamInstance.transform.localScale;
			scale.x = diff;
			beamInstance.transform.localScale = scale;
			beamInstance.Refresh();
		}
	}
}
