using UnityEngine;
using Boo.Lang;

[System.Serializable]
public class Flier : SceneBehaviour
{
	public float speed = 10.0f;
	public float deltaBias;
	
	public bool useHomeTransform;
	public Transform homeTransform;
	
	public bool requiresSceneActivation;
	private bool sceneActive;
	
	Vector3 direction = Vector3.right;
	Vector3 home;
	
	private Attractor _playerAttractor;
	public Attractor playerAttractor
	{
		get
		{
			// A destroyed component tests false, so the lookup is retried until a player with an
			// Attractor exists.
			if(!_playerAttractor && Player.player)
				_playerAttractor = Player.player.GetComponent<Attractor>();
			return(_playerAttractor);
		}
	}
	
	public bool playerInFlyArea
	{
		get
		{
			return(
				(Player.player ? 
					// if the player exists, should take the flyZones into account
					Player.player.inFlyZone             :
					// otherwise, return false
					false                               ));
		}
	}

	public bool playerCharged{
		get{
			return(
				// the attractor exists 
				playerAttractor                                &&
				// ans the attractor is negatively charged
				playerAttractor.charge == Charge.Negative      && 
				// and the player is in its flyZone
				playerInFlyArea
			);
		}
	}
	/// <summary>
	/// homeTransform must be assigned whenever useHomeTransform is on.
	/// </summary>
	public Vector3 target
	{
		get
		{
			return(
				playerCharged             ?
					Player.player.transform.position :
					( useHomeTransform ? 
						homeTransform.position       : 
						home                         )
			);
		}
	}
	
	public float reducedSpeed
	{
		get{return(speed * 0.4f);}
	}
	
	public float effectiveSpeed
	{
		get
		{
			if(playerCharged){
				// 40% speed at 12 units or more from the target, full speed at 3 or less.
				// InverseLerp clamps the range. For example, speed 10 at a distance of 7.5 gives t
				// = 0.5 and a speed of 7.
				return(
					Mathf.Lerp(
						reducedSpeed,
						speed,
						Mathf.InverseLerp(
							12.0f,
							3.0f,
							(transform.position - target).magnitude
						)
					)
				);
			}else{
				return(reducedSpeed);
			}
		}
	}
	
	public void Awake()
	{
		home = transform.position;
	}
	
	// on scene initialization, stop the flier from propagating any movements
	public override void OnSceneInit()
	{
		FlierStop();
	}
	
	// when entering the scene, start the flier
	public override void OnSceneEnter()
	{
		sceneActive = true;
		resettingPos = false;
		FlierStart();
	}
	
	// when leaving the scene, free the flier
	public override void OnSceneExit()
	{
		sceneActive = false;
	}
	
	/// <summary>
	/// Call FlierStart, at your convenience, to start the flier, if has
	/// the requiresSceneActivation flag on.
	/// </summary>
	public void FlierStart()
	{
		if(requiresSceneActivation)
			enabled = true;
	}
	
	/// <summary>
	/// Call FlierStop, at your convenience, to stop the flier, if it has
	/// the requiresSceneActivation flag on.
	/// </summary>
	public void FlierStop()
	{
		if(requiresSceneActivation)
			enabled = false;
	}
	
	/// <summary>
	/// Order the springJoint to let the flier go
	/// </summary>
	public void OnDisable()
	{
		var springJoint = GetComponent<SpringJoint>();
		if(springJoint){
			// Both the flier and the joint's connected body are put back at home together.
			transform.position = home;
			var connectedBody = springJoint.connectedBody;
			connectedBody.transform.position = transform.position;
		}
	}
	
	
	/// <summary>
	/// Determines whether the flier has reached its home.
	/// </summary>
	/// <returns>
	/// <c>true</c> if the flier has reached its home; otherwise, <c>false</c>.
	/// </returns>
	/// <param name='distance'>
	/// how much does the flier have to get closer to the target?
	/// </param>
	public bool IsAtHome(float distance)
	{
		return(!playerCharged && distance < 1);
	}
	
	protected int skipCount = 0;
	
	protected bool resettingPos = false;
	
	public System.Collections.IEnumerator ResetPos()
	{
		yield return(new WaitForSeconds(1.0f));
		transform.position = useHomeTransform ? homeTransform.position : home;
	}
	
	public void FixedUpdate()
	{
		// The flag keeps this from starting one coroutine per step. It is cleared only in
		// OnSceneEnter.
		if(!Player.player && !resettingPos){
			resettingPos = true;
			StartCoroutine(ResetPos());
		}
		// Steering runs only on every seventh physics step (skipCount counts up to 6, then
		// resets), while the forward move at the bottom runs every step.
		if(skipCount == 6){
			
		skipCount = 0;
		Vector3 translation = (target - transform.position);
		// Z is dropped so the heading is computed in the XY plane only.
		translation = new Vector3(translation.x,translation.y,0);
		deltaBias = Math.Frsqrte(translation.sqrMagnitude);
		float randVal = Random.Range(-5.0f,5.0f);
		// A random wobble of up to ±5° is added before each steering update.
		transform.eulerAngles = transform.eulerAngles.SetZ(transform.eulerAngles.z + randVal);
		Quaternion toRot = Quaternion.FromToRotation(Vector3.right,translation);
		Vector3 ttoRot = toRot.eulerAngles;
		// Euler angles come back in 0..360, so any tilt off the Z axis shows as a positive x or y.
		// In that case a plain 180° turn about Z is used instead.
		if(ttoRot.x >  0.001f || ttoRot.y > 0.001f){
			toRot = Quaternion.AngleAxis(180.0f,Vector3.forward);
		}
		
		// 1600 * Deg2Rad is about 27.9, so a deltaBias of 1 allows about 28° of turn per steering
		// update.
		transform.rotation = Quaternion.RotateTowards(transform.rotation,toRot,deltaBias * 1600.0f * Mathf.Deg2Rad);
		transform.eulerAngles = transform.eulerAngles.SetX(0);
		transform.eulerAngles = transform.eulerAngles.SetY(0);
		// Has an effect only with requiresSceneActivation set, and only after the scene has been
		// left.
		if(IsAtHome(deltaBias) && !sceneActive){
			FlierStop();
		}}else{skipCount+=1;}
		// Moves along the local +X heading. TransformPoint also applies the transform's scale to
		// this offset.
		transform.position = transform.TransformPoint(new Vector3(Time.fixedDeltaTime * effectiveSpeed,0));
	}
}
