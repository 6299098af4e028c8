/*
 * Plays the roof particle system on request.
 */
using UnityEngine;

public class NicoDoor : MonoBehaviour
{
	public ParticleSystem roofParticles;
	
	public void PlayRoofParticles(){
		roofParticles.Play();	
	}
}
