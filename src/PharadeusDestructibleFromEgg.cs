/*
 * Breakable obstacle whose debris pieces stay frozen until Die drops them under gravity with
 * random pushes, then deactivates them after debrisFallTime. Awake records each piece's starting
 * position so Reset can put it back. Reset runs on scene init and exit: it turns everything off if
 * the saved game records Faradeus defeated, and otherwise restores the pieces and re-enables the
 * collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PharadeusDestructibleFromEgg : SceneBehaviour, IVulnerable {
	
	public Rigidbody[] debrisPieces;
	public float multiplier = 1;
	public float debrisFallTime = 2.0f;
	
	Vector3[] originalPositions;
	
	public void Awake() {
		// Awake must run before Reset, which indexes this array in step with debrisPieces.
		originalPositions = new Vector3[debrisPieces.Length];
		for (int i = 0; i < debrisPieces.Length; i++) {
			originalPositions[i] = debrisPieces[i].transform.position;
		}
	}
	
	public void Reset () {
		// Stops a pending WaitAndDestroy so it cannot hide pieces that were just restored.
		StopAllCoroutines();
		SavedGame.Load(s=> {
			if ((s.defeatedBosses & Boss.Faradeus) != 0) {
				TurnOffFast();
			} else {
				for (int i = 0; i < debrisPieces.Length; i++) {
					debrisPieces[i].transform.position = originalPositions[i];
				}
				TurnOnFast();
			}
		});
	}
	
	public override bool Die(CauseOfDeath cod, bool force) { return Die(cod); }
	
	public override bool Die (CauseOfDeath cod) {
		collider.enabled = false;
		foreach (Rigidbody debrisPiece in debrisPieces) {
			debrisPiece.isKinematic = false;
			debrisPiece.useGravity = true;
			// The sideways force spans ±175 × multiplier (Random.value 0 gives +175, 1 gives
			// −175). The downward force ranges from 100 to 200.
			Vector3 v = multiplier * Vector3.right * 350 * (0.5f - UnityEngine.Random.value) + Vector3.down * (100 + 100 * UnityEngine.Random.value);
			debrisPiece.AddForce(v);
		}
		StartCoroutine(WaitAndDestroy(debrisFallTime));
		return false;
	}
	
	public IEnumerator WaitAndDestroy (float waitTime) {
		yield return new WaitForSeconds(waitTime);
		foreach (Rigidbody debrisPiece in debrisPieces) {
			debrisPiece.gameObject.SetActive(false);
		}
	}
	
	public void TurnOnFast () {
		collider.enabled = true;
		foreach (Rigidbody debrisPiece in debrisPieces) {
			debrisPiece.isKinematic = true;
			debrisPiece.useGravity = false;
			debrisPiece.gameObject.SetActive(true);
		}
	}
		
	public void TurnOffFast () {
		collider.enabled = false;
		foreach (Rigidbody debrisPiece in debrisPieces) {
			debrisPiece.isKinematic = true;
			debrisPiece.useGravity = false;
			debrisPiece.gameObject.SetActive(false);
		}
	}
	
	public override void OnSceneExit() {
		Reset();
	}
	
	public override void OnSceneInit() {
		Reset();
	}

	public void OnDestroy() {
	}
}
