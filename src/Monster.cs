/*
 * Drives a walking character as a state machine over CharacterState, fed by contact callbacks and
 * FixedUpdate. Awake caches components and registers as the ContactAwareBody's listener, which
 * FixedUpdate relies on. Each step, ground contact chooses between clamping under a ceiling,
 * pushing toward a target momentum while walking, and unfolding after settling from the air;
 * losing ground makes it airborne. Turn plays an animation, and EndTurn flips the x scale and
 * resumes walking.
 */
using UnityEngine;
using System.Collections;
using Boo.Lang;

[System.Serializable]
public class Monster : SceneBehaviour, IContactAware, ISceneSoundsHolder {
	
	public float maxMomentum = 1.75f;
	public float maxForce = 20.0f;
	public bool willClamp;
	
	protected Transform localTransform;
	protected BoxCollider box;
	protected CharacterState state;
	protected MonsterAnimationController animationController;
	protected SceneSounds sceneSounds;
	
	private ContactAwareBody contactAwareBody;
	private int restFrames = 0;
	private int staleFrames;
	private Vector3 previousPos = Vector3.zero;
	private float clampedHeight;
	private float originalHeight;
	
	private bool forcedToTurn;
	private MonsterDirection forcedTurnDirection;
	
	/// <summary>
	/// Wraps a System.Action as an ICallable so inline delegates can be handed to _delay.
	/// </summary>
	private class CallableAction : ICallable {
		private System.Action action;
		
		public CallableAction(System.Action action){
			this.action = action;
		}
		
		public object Call(object[] args){
			action();
			return null;
		}
	}
	
	public override void Start(){
		if(!sceneSounds){
			sceneSounds = transform.root.GetComponent<SceneSounds>();
		}
	}
	
	public override void SetSceneSounds(SceneSounds ss)
	{
		sceneSounds = ss;
	}
	
	public override void OnFrontContact()
	{
		if(state == CharacterState.Walking)
			Turn();
	}
	
	public override void OnCeilingContact()
	{	
	}
	
	public override void OnGroundContact()
	{
	}
	
	public override void OnAirborne()
	{
		
	}
	
	public override void OnUnfolding()
	{
		
	}
	
	public override void OnTurning()
	{
		
	}
	
	public override void OnGroundContactLost()
	{
		// Only states not already airborne, delivering, unfolding or dying switch to Airborne and
		// play the fold animation.
		if(state != CharacterState.Airborne &&
		   state != CharacterState.Delivering &&
		   state != CharacterState.Unfolding &&
		   state != CharacterState.Dying){
			state = CharacterState.Airborne;
			OnAirborne();
			animationController.Play(MonsterAnimations.fold);
		}
	}
	

	
	public void _delay(ICallable f)
	{
		StartCoroutine(DelayRoutine(f));
	}
	
		internal IEnumerator DelayRoutine(ICallable f){
			yield return new WaitForSeconds(0.2f);
			f.Call(new object[0]);
		}
	
	public void Unfold()
	{
		if(state == CharacterState.Airborne){
			state = CharacterState.Unfolding;
			OnUnfolding();
			animationController.Play(MonsterAnimations.unfold);
			
			// Runs 0.2 seconds later; it goes to Idle only if the state is still Unfolding, and
			// StartWalking then proceeds only from Idle on the ground.
			_delay(new CallableAction(delegate {
				if(state == CharacterState.Unfolding)
					state = CharacterState.Idle;
				StartWalking();
			}));
		}
	}
	
	public override void Awake()
	{
		localTransform = transform;
		box = GetComponent("BoxCollider") as BoxCollider;
		contactAwareBody = GetComponent("ContactAwareBody") as ContactAwareBody;
		contactAwareBody.SetListener(this);
		animationController = GetComponent("MonsterAnimationController") as MonsterAnimationController;
		state = CharacterState.Idle;
		// Clamped height is 60 percent of the starting height, so 2.0 becomes 1.2.
		originalHeight = (GetComponent("BoxCollider") as BoxCollider).size.y;		
		clampedHeight = originalHeight * 0.6f;
	}
	
	public override void FixedUpdate()
	{
		// A walker that has barely moved for more than 90 walking steps turns around; a step
		// counts as stale when it moved under 0.006 units.
		if(state == CharacterState.Walking && staleFrames > 90)
		{
			staleFrames = 0;
			Turn();
		}
		var surroundingsData = contactAwareBody.GetSurroundingsData(transform.localScale.x < 0);
		
		var hasCeiling = surroundingsData.ceiling.contact;
		var hasGround =  surroundingsData.ground.contact;
		if(hasGround){
			// Clamping starts when the collider is already shrunk or, with willClamp, a ceiling
			// touches; while clamped, height follows ceiling contact each step.
			if(box.size.y < originalHeight || (willClamp && hasCeiling)){
				if(state == CharacterState.Clamped){
					if(hasCeiling){
						box.size = box.size.SetY(clampedHeight); 
					}else{
						box.size = box.size.SetY(originalHeight); 
					}
				}else{
					StartClamped();
				}
			}else{
				if(state == CharacterState.Clamped){
					state = CharacterState.Idle;
					box.size = box.size.SetY(originalHeight);
					StartWalking();
				}
				else if(state == CharacterState.Walking)
				{
					// if going from the soldier's stable height is measured in terms of
					// of the soldier, otherwise in terms of the world. 
					// This allows walking on a platform moving the soldier along.
				
				
					if((transform.position - previousPos).sqrMagnitude < 0.000036f) // 0.006 squared
						staleFrames += 1;
					else
						staleFrames = 0;
					// Momentum along x measured against the ground's x speed, so riding a moving
					// platform counts as standing still.
					var soldierMass = rigidbody.mass * (rigidbody.velocity.x - surroundingsData.ground.speed.x);
					
					var soldierForce = 0.0f;
				
					if(transform.localScale.x >= 0)
					{
						// Force to reach maxMomentum in one step, capped at maxForce: mass 1,
						// relative velocity 1, step 0.02 gives (1.75 - 1) / 0.02 = 37.5, capped to
						// 20.
						soldierForce = (maxMomentum - soldierMass) / Time.fixedDeltaTime; 
						rigidbody.AddForce(new Vector3(Mathf.Min(soldierForce, maxForce), 0, 0));
					
					}else{
						
						soldierForce = ((-maxMomentum) - soldierMass) / Time.fixedDeltaTime;
						rigidbody.AddForce(new Vector3(Mathf.Max(-maxForce, soldierForce), 0, 0));
					}
				}
				else if(state == CharacterState.Airborne)
				{
					// Unfolds after more than four steps with z spin under 1; faster-spinning
					// steps neither count nor reset the tally.
					if(restFrames > 4){
						restFrames = 0;
						Unfold();
					}else if(Mathf.Abs(rigidbody.angularVelocity.z) < 1){
						restFrames += 1;
					}
				}
			}
		}else{
			OnGroundContactLost();
		}
		
		previousPos = transform.position;
	}
	
	public void StartClamped()
	{
		state = CharacterState.Clamped;
		animationController.Play(MonsterAnimations.clamped);
	}
	
	public void StartWalking()
	{
		if(state == CharacterState.Idle && contactAwareBody.IsGrounded()){
			if(forcedToTurn) {
 				forcedToTurn = false;
				// A direction requested while not walking is applied here by flipping the x scale
				// before walking begins.
				if(NeedTurn(forcedTurnDirection)) {
					transform.localScale = transform.localScale.SetX(-transform.localScale.x);	
				}
			}
			state = CharacterState.Walking;
			staleFrames = 0;
			animationController.Play(MonsterAnimations.walk);
		}
	}
	
	public void ForceDirection(MonsterDirection direction)
	{
		if(state == CharacterState.Walking) {
 			if(NeedTurn(direction)) Turn();
		} else {
	 		forcedToTurn = true;
			forcedTurnDirection = direction;
		}
	}
	
	public bool NeedTurn(MonsterDirection direction)
	{
		// Positive x scale faces right and negative faces left, so a turn is needed when the
		// requested side differs.
		var leftNotActual = direction == MonsterDirection.Left && transform.localScale.x > 0;
		var rightNotActual = direction == MonsterDirection.Right && transform.localScale.x < 0;
		return leftNotActual || rightNotActual;
		
	}
	
	
	public void Turn()
	{
		state = CharacterState.Turning;
		animationController.Play(MonsterAnimations.turn);
		OnTurning();
	}
	
	public void EndTurn()
	{
		animationController.ForceWalk();
		// Flipping x scale mirrors the character; passing through Idle lets StartWalking accept
		// the change, but only when grounded.
		transform.localScale = transform.localScale.SetX(-transform.localScale.x);
		state = CharacterState.Idle;
		StartWalking();
	}
	
	public void OnEnable()
	{
		state = CharacterState.Idle;
		// Walking resumes 0.2 seconds after enabling, if still Idle and grounded.
		_delay(new CallableAction(delegate { 
			StartWalking();
			}));
	}
}
