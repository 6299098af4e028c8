/*
 * Draws a tinted protective shape that jumps to full alpha while a StaffChargeHand with a matching
 * charge stays inside its trigger. During that contact it notifies the first IStaffProtected
 * component on listener, and otherwise fades toward bottomAlpha. Trigger enter and exit keep two
 * parallel lists of colliders and hands in step. FixedUpdate fades the charge and jitters the
 * scale, and Update pushes the alpha into the material's _TintColor. The object destroys itself
 * once a player exists without a staff.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class StaffProtection : MonoBehaviour
{
	public float bottomAlpha;
	public Charge charge;
	public GameObject listener;
	private IStaffProtected _listener;

	private float currentCharge;
	private Material localMat;
	private Color localColor;
	private List<Collider> activeColliders;
	private List<StaffChargeHand> activeStaffChargeHands;
	private float prev_charge;

    public void Awake()
    {
        localMat = renderer.material;
		localColor = localMat.GetColor("_TintColor");
		currentCharge = localColor.a;
		activeColliders = new List<Collider>();
        activeStaffChargeHands = new List<StaffChargeHand>();

        // Uses the first MonoBehaviour on listener that implements IStaffProtected. _listener
        // stays null if there is none.
        if(listener)
        {
        	foreach(var b in listener.GetComponents<MonoBehaviour>())
        		if(b is IStaffProtected)
        		{
				_listener = b as IStaffProtected;
				break;
			}
        }
    }
	
	public void OnEnable()
	{
		StartCoroutine(DestroyIfMissingStaff());
	}
	
	public IEnumerator DestroyIfMissingStaff()
	{
		while(!Player.player)
			yield return null;
		if(!Player.player.haveStaff)
			Destroy(this.gameObject);		
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		StaffChargeHand staffChargeHand = collider.GetComponent<StaffChargeHand>();
		if(staffChargeHand)
		{
			activeColliders.Add(collider);
			activeStaffChargeHands.Add(staffChargeHand);
		}
	}

	public void OnTriggerExit(Collider collider)
	{
		StaffChargeHand staffChargeHand = collider.GetComponent<StaffChargeHand>();
		if(staffChargeHand)
		{
			// The lists are parallel, so removing the same index from both keeps each remaining
			// collider paired with its hand.
			int index = activeColliders.IndexOf(collider);
			activeColliders.RemoveAt(index);
			activeStaffChargeHands.RemoveAt(index);
		}
	}

	public void OnTriggerStay(Collider collider)
	{
		if(activeColliders.Contains(collider))
		{
			int index = activeColliders.IndexOf(collider);
			if(activeStaffChargeHands[index].charge == charge)
			{
				currentCharge = 1f;

				// Called on every stay callback while the charges match, not just once per
				// contact.
				if(_listener != null) _listener.OnProtected();
			}
		}
	}

    public void FixedUpdate()
    {
        // After one second, 0.0008 of the charge above bottomAlpha remains, whatever the step
        // size. For example, with a step of 0.02 s the factor is about 0.867, so a charge of 1
        // with a bottomAlpha of 0.2 becomes 0.2 + 0.8 × 0.867 ≈ 0.894.
        currentCharge = Mathf.Lerp(bottomAlpha, currentCharge, Mathf.Pow(0.0008f, Time.fixedDeltaTime));

        const float SCALE_VARIANCE = 0.01f;
        float tmp;
        Vector3 scale;
        // Each physics step sets the x and y scale independently to a random value in [0.99,
        // 1.01]. This overwrites any scale set elsewhere.
        tmp = UnityEngine.Random.Range(1 - SCALE_VARIANCE, 1 + SCALE_VARIANCE);
        scale = transform.localScale;
        scale.x = tmp;
        transform.localScale = scale;
        tmp = UnityEngine.Random.Range(1 - SCALE_VARIANCE, 1 + SCALE_VARIANCE);
        scale = transform.localScale;
        scale.y = tmp;
        transform.localScale = scale;
    }

	public void Update()
	{
		// Skips SetColor while the alpha is effectively unchanged. The material is the renderer
		// instance taken in Awake.
		if(!Mathf.Approximately(currentCharge, prev_charge))
			localMat.SetColor("_TintColor", new Color(localColor.r, localColor.g, 
				localColor.b, currentCharge));
		prev_charge = currentCharge;
	}
}
