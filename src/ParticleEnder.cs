/*
 * Polls the attached ParticleSystem every waitPerCheck seconds, starting after one interval. Once
 * no particles remain, it destroys objectToDestroy if that is set, otherwise its own GameObject.
 */
using UnityEngine;

public class ParticleEnder : MonoBehaviour {

	public float waitPerCheck = 1f;

	// optional
	public GameObject objectToDestroy;

	private ParticleSystem _particleSystem;
	
	// Use this for initialization
	void Start () {
		_particleSystem = GetComponent<ParticleSystem>();
		InvokeRepeating("End", waitPerCheck, waitPerCheck);
	}
	
	public void End()
	{
		if (!_particleSystem.IsAlive())
		{
			if (objectToDestroy)
			{
				Destroy(objectToDestroy);
			}
			else
			{
				Destroy(this.gameObject);
			}
		}
	}
}
