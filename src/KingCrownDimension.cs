/*
 * Boss element that, when the fight starts, plays a teleport effect and then a teleport-in
 * animation, and only after both finish enables its collider and kill zone and tells the fight
 * manager to escalate. A reset cancels pending steps and restores the starting position.
 */
using UnityEngine;
using System.Collections;
	
[System.Serializable]
public class KingCrownDimension : KingBossElement {
	public enum State {
		Offline,
		Teleporting,
		BeamAttack
	}

	public exSpriteAnimation sprite;
	public exSpriteAnimation teleportEffect;
	public Collider killZone;

	
	private Vector3 originPos;
	private Transform locTrans;
	private Collider col;
	
	/// <summary>
	/// Wraps a System.Action as a Boo ICallable so Delay can schedule lambdas; any arguments are
	/// ignored.
	/// </summary>
	private sealed class ActionCallable : Boo.Lang.ICallable {
		private readonly System.Action action;
		
		public ActionCallable (System.Action action) {
			this.action = action;
		}
		
		public object Call (object[] args) {
			action ();
			return null;
		}
	}
	
	public void Awake () {
		col = collider;
		locTrans = transform;
		
		originPos = locTrans.position;
	}

	public override void ResetFight () {
		// Stopping coroutines drops any Waiter still pending, so a reset mid-teleport never
		// re-enables the colliders.
		StopAllCoroutines ();
		col.enabled = false;
		killZone.enabled = false;
		locTrans.position = originPos;
	}
	
	public override void StartFight () {
		teleportEffect.Play ("TeleportEffect");
		Delay (teleportEffect.GetAnimation("TeleportEffect").length, new ActionCallable(() => {
			sprite.Play ("TeleportIn");
			Delay (sprite.GetAnimation("TeleportIn").length, new ActionCallable(() => {
				col.enabled = true;
				killZone.enabled = true;
				KingBossFightManager.manager.KingEscalateLeft1 ();
			}));
		}));
	}
	
	public void Delay (float waitFor, Boo.Lang.ICallable f) {
		StartCoroutine (Waiter(waitFor, f));
	}
	
	public IEnumerator Waiter (float waitFor, Boo.Lang.ICallable f) {
		yield return new WaitForSeconds (waitFor);
		f.Call (new object[0]);
	}
}
