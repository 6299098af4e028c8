/*
 * Fires a continuous staff beam from a fixed origin and direction, and keeps a charged hand object
 * at the point it hits. While fireStaff is on, Update recasts the beam every frame. The flag is
 * set by startsOn in Awake or by StartStaff. The StaffBeam and the StaffChargeHand are created
 * lazily on first use. StopStaff clears the flag and destroys both, so the next firing builds them
 * again.
 */
using System;
using UnityEngine;

[Serializable]
public class BeamCannon : MonoBehaviour
{
    public Transform staffOriginPoint;
    public bool startsOn;
    public Charge charge;
    public Vector3 direction;
    private bool fireStaff;
    private StaffBeam currentStaffBeam;
    private StaffChargeHand staffChargeHand;
    private Charge currentStaffCharge;
    private Vector3 currentImpactPosition;

    public void Awake()
    {
        this.currentStaffCharge = this.charge;
        if (this.startsOn)
        {
            this.fireStaff = true;
        }
    }

    public void Update()
    {
        if (this.fireStaff)
        {
            this.FakeStaffRayUpdate();
        }
    }

    public void StartStaff()
    {
        this.fireStaff = true;
    }
    
    public void StopStaff()
    {
        this.fireStaff = false;
        // Unity's overloaded bool test treats destroyed objects as missing, so after StopStaff a
        // later StartStaff makes FakeStaffRayUpdate build a fresh beam and hand.
        if (this.currentStaffBeam)
        {
            UnityEngine.Object.Destroy(this.currentStaffBeam.gameObject);
        }
        if (this.staffChargeHand)
        {
            UnityEngine.Object.Destroy(this.staffChargeHand.gameObject);
        }
    }

    public void FakeStaffRayUpdate()
    {
        Vector3 position = this.staffOriginPoint.position;
        RaycastHit hit = default(RaycastHit);
        if (this.currentStaffBeam)
        {
            // hit is filled through ref by either call, and it is read only when raycastFail is
            // false.
            this.currentStaffBeam.Raycast(this.transform.localScale, position, this.direction, ref hit, this.charge);
        }
        else
        {
            this.currentStaffBeam = StaffBeam.CreateBeam(this.transform, this.transform.localScale, position, this.direction, ref hit, this.charge);
        }
        // When raycastFail is set, the hand is neither created nor moved this frame.
        if (!this.currentStaffBeam.raycastFail)
        {
            if (!this.staffChargeHand)
            {
                // The hand is created once, on the first successful cast. It gets a box collider,
                // layer 8 and a 0.5 by 0.5 scale, is parented under this cannon and carries the
                // cannon's charge.
                GameObject gameObject = new GameObject("StaffChargeHand", new Type[] { typeof(BoxCollider) });
                gameObject.layer = 8;
                gameObject.transform.localScale = new Vector3(0.5f, 0.5f, 1);
                gameObject.transform.parent = this.transform;
                this.staffChargeHand = gameObject.AddComponent<StaffChargeHand>();
                this.staffChargeHand.charge = this.charge;
            }
            this.staffChargeHand.transform.position = hit.point;
            Debug.DrawLine(position, hit.point, Color.green, 0.05f);
        }
    }
}
