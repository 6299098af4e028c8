/*
 * Acts as the crow's hit zone. Any collider carrying a ChargeHand that enters, stays in or leaves
 * this trigger calls GotHit on the parent Crow, which Crow.Awake assigns. Stay fires on every
 * physics step, so Crow's canGetHit flag is what limits this to one counted hit.
 */
using System;
using UnityEngine;

[Serializable]
public class CrowBehind : MonoBehaviour
{
    protected Crow _parent;

    public void Start()
    {
    }

    public void Update()
    {
    }

    public void OnTriggerEnter(Collider collider)
    {
        ChargeHand chargeHand = collider.GetComponent<ChargeHand>();
        if (chargeHand) Hit();
    }

    public void OnTriggerStay(Collider collider)
    {
        ChargeHand chargeHand = collider.GetComponent<ChargeHand>();
        if (chargeHand) Hit();
    }

    public void OnTriggerExit(Collider collider)
    {
        ChargeHand chargeHand = collider.GetComponent<ChargeHand>();
        if (chargeHand) Hit();
    }

    public void Hit()
    {
        _parent.GotHit();
    }

    public Crow parent
    {
        get
        {
            return _parent;
        }
        set
        {
            _parent = value;
        }
    }
}
