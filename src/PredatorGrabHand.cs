/*
 * When this box trigger touches a collider that carries a Ledge, it tells the predator set through
 * the predator property to land on that ledge. Other colliders are ignored.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class PredatorGrabHand : MonoBehaviour, IPredatorPart
{
	public IPredator predator
	{
		set { _predator = value; }
	}
	
	private IPredator _predator;
	
	public void OnTriggerEnter(Collider collider)
	{
		Ledge ledge = collider.GetComponent<Ledge>();
		if(ledge)
		{
			_predator.ledgeLand(ledge);
		} 
	}
}
