/*
 * Forwards the Beam2Fire call to the linked Crown's BeamOn, starting its beam.
 */
using UnityEngine;

[System.Serializable]
public class CrownAnimationLink : MonoBehaviour 
{
	public Crown crown;

	public void Beam2Fire()
	{
		crown.BeamOn();
	}
}
