/*
 * Makes predators that enter this box trigger from the configured side jump until they leave its
 * area. OnTriggerEnter filters entrants by side, adds each Predator once to a shared list and
 * starts CheckSoldiers if it is not running. Every 0.1 seconds that coroutine calls Jump on
 * predators whose four vertices still overlap the trigger's local area. Predators that have left
 * get NoJump and, like destroyed ones, are dropped from the list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
public class JumpTrigger : MonoBehaviour
{
	[System.Serializable]
	public enum JumpWhenComingFrom{
		Left,
		Right,
		BothDirections
	}
	public JumpWhenComingFrom jumpWhenComingFrom;
	
	// the vertices of the jump area
	// in local coordinates
	private Vector2[] _localAreaVertices;
	public Vector2[] localAreaVertices{
		get{
			if(_localAreaVertices == null){
				// Built once from the box and cached, so later changes to the box are not picked
				// up.
				_localAreaVertices = MathOfPlanes.GetVertsFromBox(this);
			}
			return(_localAreaVertices);
		}
	}
	
	// the predators
	private System.Collections.Generic.List<Predator> predators = new System.Collections.Generic.List<Predator>();
	
	/// <summary>
	/// Reused buffer that receives each predator's four vertices in this trigger's local space
	/// before the overlap test.
	/// </summary>
	private Vector2[] o_vertices = new Vector2[4];
	private bool runningPredatorsCheck = false;
	public System.Collections.IEnumerator CheckSoldiers(){
		runningPredatorsCheck = true;
		while(runningPredatorsCheck){
			
			List trash = new List();
			foreach(var predator in predators){
				bool dead = false;
				bool escaped = false;
				if(!predator){
					dead = true;
				}else{
					OtherToLocal.Transformed4(predator.localTransform, this.transform, predator.verts, ref o_vertices);
					if(!MathOfIntersection.HasIntersection(localAreaVertices,o_vertices)){
						predator.NoJump();
						escaped = true;
					}
				}
				if(dead || escaped){
					trash.Push(predator);
					// Example: with two predators both trashed in one pass, this goes 2 > 1 then 2
					// > 2, so the loop ends after they are removed.
					runningPredatorsCheck = predators.Count > trash.Count;
				}else{
					predator.Jump();
				}
			}
			foreach(var predator in trash){
				predators.Remove(predator as Predator);
			}
			// Without the wait the coroutine finishes, leaving the flag false so the next
			// OnTriggerEnter can start a fresh one.
			if(runningPredatorsCheck)
				yield return(new WaitForSeconds(0.1f));
		}
	}
	
	public void OnTriggerEnter(Collider collider){
		bool canContinue = false;
		// Side is judged by x only: with Left, a collider at x 2 entering a trigger at x 5 passes.
		if(jumpWhenComingFrom == JumpWhenComingFrom.Left)
			if(collider.transform.position.x < transform.position.x)
				canContinue = true;
		if(jumpWhenComingFrom == JumpWhenComingFrom.Right)
			if(collider.transform.position.x > transform.position.x)
				canContinue = true;
		if(jumpWhenComingFrom == JumpWhenComingFrom.BothDirections)
			canContinue = true;
		if(canContinue){
			var predator = collider.gameObject.GetComponent<Predator>();
			if(predator && !predators.Contains(predator)){
				predators.Add(predator);
				if(!runningPredatorsCheck){
					StartCoroutine(CheckSoldiers());
				}
			}
		}
	}
}
