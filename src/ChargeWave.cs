/*
 * Shows short radio-wave visuals between a parent and a target point. Wave starts a coroutine that
 * launches three pairs of prefab instances 0.15 s apart, each pair travelling in opposite
 * directions. It destroys them in the same staggered order, so each lives waveLiveTime. Update
 * grows every live wave, moves it toward its target and drops entries whose objects are gone. The
 * prefabs come from GameConfig and are cached statically on first use or by PreloadPrefabs.
 */
using System.Collections;
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using Boo.Lang;

[Serializable]
public class ChargeWave : MonoBehaviour {
	[NonSerialized]
	static GameObject _positiveWavePrefab;
	[NonSerialized]
	static GameObject _negativeWavePrefab;
	
	[NonSerialized]
	public readonly float moveSpeed = 3.0f;
	[NonSerialized]
	public readonly float growSpeed = 1.1f;
	[NonSerialized]
	public readonly float delayBetweenSparks = 0.15f;
	[NonSerialized]
	public readonly float waveLiveTime = 1.8f;
	
	public static GameObject positiveWavePrefab { 
		get { if (!_positiveWavePrefab) _positiveWavePrefab = GameConfig.config.positiveRadioWave; return _positiveWavePrefab; }
	}
	public static GameObject negativeWavePrefab { 
		get { if (!_negativeWavePrefab) _negativeWavePrefab = GameConfig.config.negativeRadioWave; return _negativeWavePrefab; }
	}
	
	/// <summary>
	/// The holder sits at local z -0.057, the same z that Wave gives its targets.
	/// </summary>
	public static ChargeWave WaveParent(Transform parent) {
		GameObject result = new GameObject("WaveParent", typeof(ChargeWave));
		
		Transform t = result.transform;
		t.parent = parent;
		t.localPosition = new Vector3(0,0,-0.057f);
		return result.GetComponent<ChargeWave>();
	}	
	
	List<WaveObject> waves = new List<WaveObject>();

	/// <summary>
	/// The target's z is replaced with -0.057 so the waves travel in that plane.
	/// </summary>
	public void Wave(Charge charge, Vector3 target) {
		StartCoroutine(WaveCoroutine(transform, charge, new Vector3(target.x, target.y, - 0.057f)));
	}
	
	IEnumerator WaveCoroutine(Transform parent, Charge charge, Vector3 target) {
		WaveObject w0 = StartWave(parent, parent.position, target, charge);
		waves.Add(w0);
		WaveObject w1 = StartWave(parent, target, parent.position, charge);
		waves.Add(w1);
		yield return new WaitForSeconds(delayBetweenSparks);
		
		WaveObject w2 = StartWave(parent, parent.position, target, charge);
		waves.Add(w2);
		WaveObject w3 = StartWave(parent, target, parent.position, charge);
		waves.Add(w3);
		yield return new WaitForSeconds(delayBetweenSparks);

		WaveObject w4 = StartWave(parent, parent.position, target, charge);
		waves.Add(w4);
		WaveObject w5 = StartWave(parent, target, parent.position, charge);
		waves.Add(w5);
		
		// Waits 1.8 - 2*0.15 = 1.5 s, so the first pair lives 1.8 s; the later pairs also live 1.8
		// s because their destruction is staggered by the same delays.
		yield return new WaitForSeconds(waveLiveTime - 2*delayBetweenSparks);
			
		Destroy(w0.gameObject);
		waves.Remove(w0);
		Destroy(w1.gameObject);
		waves.Remove(w1);
		yield return new WaitForSeconds(delayBetweenSparks);
		Destroy(w2.gameObject);
		waves.Remove(w2);
		Destroy(w3.gameObject);
		waves.Remove(w3);
		yield return new WaitForSeconds(delayBetweenSparks);
		Destroy(w4.gameObject);
		waves.Remove(w4);
		Destroy(w5.gameObject);
		waves.Remove(w5);
	}

	[Serializable]
	class WaveObject {
		public GameObject gameObject;
		public Transform transform;
		public Vector3 target;
	}
	
	private WaveObject StartWave(Transform parent, Vector3 src, Vector3 dest, Charge charge) {
		GameObject prefab = (charge == Charge.Positive ? positiveWavePrefab : negativeWavePrefab);
		
		WaveObject result = new WaveObject();
					
		// Rotated so that the prefab's up axis points from src toward dest.
		result.gameObject = (GameObject)Instantiate(prefab, src, Quaternion.FromToRotation(Vector3.up, dest - src));
		result.transform = result.gameObject.transform;
		result.transform.parent = parent;
		result.target = dest;
		
		return result;
	}
	
	public void Update() {
		// Dead entries are collected first, because the list cannot change while it is being
		// enumerated.
		List bad = new List();
		foreach(WaveObject w in waves) {
			if (w.gameObject) {
				// Scale grows by (1+growSpeed)^dt, which is 2.1 times per second whatever the
				// frame rate, so about 3.8 times over a 1.8 s life.
				w.transform.localScale = w.transform.localScale * Mathf.Pow(1.0f + growSpeed, Time.deltaTime);
				// Moves at 3 units per second and stops exactly at the target.
				w.transform.position = Vector3.MoveTowards(w.transform.position, w.target, Time.deltaTime * moveSpeed);
			}
			else {
				bad.Add(w);
			}
		}
		foreach(object o in bad) waves.Remove((WaveObject)o);
	}
	
	/// <summary>
	/// Fills both caches up front, so the later lookups in the prefab properties are skipped.
	/// </summary>
	public static void PreloadPrefabs() {
		_positiveWavePrefab = GameConfig.config.positiveRadioWave;
		_negativeWavePrefab = GameConfig.config.negativeRadioWave;
	}
}
