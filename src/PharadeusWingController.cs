/*
 * Plays matching clips on four wing sprite animations (front and back, left and right) for each
 * boss phase, and toggles the two claw kill objects. The awake, lightning, crash-land and lay-egg
 * clips schedule a return to idle after the front-right clip's length, through Delay and the
 * Waiter coroutine. The pre-awake and death poses set delayBlocked, which cancels any such pending
 * return. CallableAction adapts a plain delegate to the Boo ICallable that Waiter invokes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PharadeusWingController : MonoBehaviour {
	
	public exSpriteAnimation wingFrontFRight;
	public exSpriteAnimation wingBackFRight;
	
	public exSpriteAnimation wingFrontFLeft;
	public exSpriteAnimation wingBackFLeft;
	
	public GameObject clawKillLeft;
	public GameObject clawKillRight;
	
	/// <summary>
	/// Set by the pre-awake and death poses so an earlier scheduled idle cannot override them.
	/// Cleared by each clip that schedules its own idle.
	/// </summary>
	bool delayBlocked;

	public void WingsPreAwakePosition(){
		delayBlocked = true;
		wingFrontFRight.Play("Front_Wing_PreAwake");
		wingBackFRight.Play("Back_Wing_PreAwake");
		
		wingFrontFLeft.Play("Front_Wing_PreAwake");
		wingBackFLeft.Play("Back_Wing_PreAwake");
	}
	
	public void WingsAwake(){
		delayBlocked = false;
		wingFrontFRight.Play("Front_Wing_Awake");
		wingBackFRight.Play("Back_Wing_Awake");
		
		wingFrontFLeft.Play("Front_Wing_Awake");
		wingBackFLeft.Play("Back_Wing_Awake");
		// The idle return is timed by the front-right clip alone, and all four wings switch to
		// idle at that moment.
		Delay(wingFrontFRight.GetAnimation("Front_Wing_Awake").length, new CallableAction(delegate {
			if(!delayBlocked){
				WingsIdle();
			}
		}));
	}
	
	public void WingsIdle(){
		wingFrontFRight.Play("Front_Wing_Idle");
		wingBackFRight.Play("Back_Wing_Idle");
		
		wingFrontFLeft.Play("Front_Wing_Idle");
		wingBackFLeft.Play("Back_Wing_Idle");
	}
	
	public void WingsLightningstrike(){
		delayBlocked = false;
		
		wingFrontFRight.Play("Front_Wing_Lightningstrike");
		wingBackFRight.Play("Back_Wing_Lightningstrike");
		
		wingFrontFLeft.Play("Front_Wing_Lightningstrike");
		wingBackFLeft.Play("Back_Wing_Lightningstrike");
		
		Delay(wingFrontFRight.GetAnimation("Front_Wing_Lightningstrike").length, new CallableAction(delegate {
			if(!delayBlocked){
				WingsIdle();
			}
		}));
	}
	
	public void WingsCrashland(){
		delayBlocked = false;
		wingFrontFRight.Play("Front_Wing_Attack_Crashland");
		wingBackFRight.Play("Back_Wing_Attack_Crashland");
		
		wingFrontFLeft.Play("Front_Wing_Attack_Crashland");
		wingBackFLeft.Play("Back_Wing_Attack_Crashland");
		
		Delay(wingFrontFRight.GetAnimation("Front_Wing_Attack_Crashland").length, new CallableAction(delegate {
			if(!delayBlocked){
				WingsIdle();
			}
		}));
	}
	
	public void WingsDeath(){
		delayBlocked = true;
		wingFrontFRight.Play("Front_Wing_Death");
		wingBackFRight.Play("Back_Wing_Death");
		
		wingFrontFLeft.Play("Front_Wing_Death");
		wingBackFLeft.Play("Back_Wing_Death");
	}
	
	/// <summary>
	/// The post-death clips play 0.5 seconds later and do not check delayBlocked, so they still run
	/// after WingsDeath has set it.
	/// </summary>
	public void WingsPostDeathPosition(){
		wingFrontFRight.playAutomatically = false;
		wingBackFRight.playAutomatically = false;
		wingFrontFLeft.playAutomatically = false;
		wingBackFLeft.playAutomatically = false;
		
		Delay(0.5f, new CallableAction(delegate {
			wingFrontFRight.Play("Front_Wing_PostDeath");
			wingBackFRight.Play("Back_Wing_PostDeath");
			
			wingFrontFLeft.Play("Front_Wing_PostDeath");
			wingBackFLeft.Play("Back_Wing_PostDeath");	
		}));
	}
	
	public void WingsLayEgg(){
		delayBlocked = false;
		wingFrontFRight.Play("Front_Wing_Layegg");
		wingBackFRight.Play("Back_Wing_Layegg");
		
		wingFrontFLeft.Play("Front_Wing_Layegg");
		wingBackFLeft.Play("Back_Wing_Layegg");
		
		Delay(wingFrontFRight.GetAnimation("Front_Wing_Layegg").length, new CallableAction(delegate {
			if(!delayBlocked){
				WingsIdle();
			}
		}));
	}
	
	public void ClawLeftTurnOn(){
		clawKillLeft.SetActive(true);
	}
	
	public void ClawLeftTurnOff(){
		clawKillLeft.SetActive(false);	
	}
	
	public void ClawRightTurnOn(){
		clawKillRight.SetActive(true);
	}
	
	public void ClawRightTurnOff(){
		clawKillRight.SetActive(false);	
	}
	
	/// <summary>
	/// Turns both claws off at once, the same as calling both TurnOff methods.
	/// </summary>
	public void ResetAllClaws(){
		clawKillRight.SetActive(false);
		clawKillLeft.SetActive(false);
	}
	
	public void Delay(float delay, Boo.Lang.ICallable f) {
		StartCoroutine(Waiter(delay,f));	
	}
	
	/// <summary>
	/// Waits the given seconds, then invokes f with an empty argument array. The coroutine runs on
	/// this component, so it ends early if the game object is deactivated or destroyed.
	/// </summary>
	public IEnumerator Waiter(float delay, Boo.Lang.ICallable f) {
		yield return new WaitForSeconds(delay);
		f.Call(new object[0]);
	}

	/// <summary>
	/// Wraps an Action so Waiter can call it through ICallable. Call ignores its arguments and
	/// always returns null.
	/// </summary>
	private class CallableAction : Boo.Lang.ICallable {
		private readonly Action action;

		public CallableAction(Action action) {
			this.action = action;
		}

		public object Call(object[] args) {
			action();
			return null;
		}
	}
}
