/*
 * Projectile started at startSpeed that hands its charge to the first Attractor it touches and
 * then destroys itself.
 */
using System;
using UnityEngine;

[Serializable]
public class MagnetBall : MonoBehaviour
{
    public Vector3 startSpeed;

    public Charge deliverCharge;

    public float playerChargeDuration;

    public MagnetBall()
    {
        deliverCharge = Charge.Neutral;
    }

    public void Awake()
    {
        rigidbody.velocity = startSpeed;
    }

    public void OnTriggerEnter(Collider collider)
    {
        Attractor attractor = collider.GetComponent<Attractor>();
        if (attractor)
        {
            Player player = collider.GetComponent<Player>();
            // A player gets a timed forced charge when the duration is nonzero; otherwise, the
            // attractor's charge is set directly.
            if (player && playerChargeDuration != 0) player.SetForceCharge(deliverCharge, playerChargeDuration); else attractor.SetCharge(deliverCharge);
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
