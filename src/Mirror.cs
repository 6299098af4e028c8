/*
 * Re-emits a staff beam when a staff charge hand touches this trigger. Each frame it casts a beam
 * from the touch point along the origin point's local left, and where the ray hits, it keeps its
 * own charge hand carrying the same charge. Once the incoming hand is destroyed, the beam and the
 * created hand are destroyed too.
 */
using UnityEngine;

[System.Serializable]
public class Mirror : SceneBehaviour {
	public Transform staffOriginPoint;
	public StaffChargeHand incomingStaffHand;
	private bool hasStaff;

	private StaffBeam currentStaffBeam;
	private StaffChargeHand staffChargeHand;
	
	private Charge currentStaffCharge;
	private Vector3 currentImpactPosition;
	
	public override void OnSceneExit () {
		hasStaff = false;
	}
	
	public void OnTriggerEnter (Collider col) {
		var hand = col.GetComponent<StaffChargeHand>();
		if (hand) {
			incomingStaffHand = hand;
			hasStaff = true;
			
			currentStaffCharge = hand.charge;
			// Recorded only on entry, so the beam origin stays at the first contact point even if
			// the incoming hand moves.
			currentImpactPosition = hand.transform.position;
		}
	}
	
	public void Update () {
		if(hasStaff) {
			if (!incomingStaffHand) {
				
				hasStaff = false;
				if (currentStaffBeam) Destroy(currentStaffBeam.gameObject);
				if (staffChargeHand) Destroy(staffChargeHand.gameObject);
				
			} else {
				
				FakeStaffRayUpdate();
				
			}
			
		}

	}

	
	public void FakeStaffRayUpdate () {
		staffOriginPoint.position = currentImpactPosition;
		
		var staffPos = staffOriginPoint.position;
		var staffDir = staffOriginPoint.TransformDirection(Vector3.left);
		
		RaycastHit hit = new RaycastHit();
		
		// The beam is created once and then re-cast each frame.
		if (currentStaffBeam)
			currentStaffBeam.Raycast(transform.localScale, staffPos, staffDir, ref hit, currentStaffCharge);
		else
			currentStaffBeam = StaffBeam.CreateBeam(transform, transform.localScale, staffPos, staffDir, ref hit, currentStaffCharge);		
		
		if (currentStaffBeam.raycastFail == false) {
			if (!staffChargeHand) {
					
				var handObj = new GameObject("StaffChargeHand", typeof(BoxCollider));
				handObj.layer = 8;
				handObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
				handObj.transform.parent = transform;
				
				staffChargeHand = handObj.AddComponent<StaffChargeHand>();
				staffChargeHand.charge = currentStaffCharge;
			}
		
			staffChargeHand.transform.position = hit.point;
		
			Debug.DrawLine(staffPos, hit.point, Color.green, 0.05f);
		}
	}
}
