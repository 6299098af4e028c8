/*
 * Moves this object back and forth between two target transforms and turns a set of cogs in step
 * with its sideways motion. Awake caches the start x and picks the first target with FindStart and
 * UpdateTarget. Each Update then steps toward that target and rotates every cog by the change in x
 * since the last frame. Move flips the direction, and OnSceneExit puts the object back at its
 * starting x and direction.
 */
using UnityEngine;
public partial class FloatMagnetMover : SceneBehaviour {
	
	public Attractor[] magnetControllers;
	public Transform leftTarget;
	public Transform rightTarget;
	Transform currentTarget;
	bool goingRight = true;
	
	/// <summary>
	/// Update clears this at the end of every call, so a pause set between frames only skips the
	/// next frame's movement.
	/// </summary>
	bool paused = false;
	
	public float moveSpeed = 1f;
	
	/// <summary>
	/// oldXPos holds last frame's x, used for cog rotation; originalXPos is the x restored on scene
	/// exit.
	/// </summary>
	float oldXPos, originalXPos;
	[System.Serializable]
	class Cog {
		public Transform transform;
		public float rotationSpeed;
	}
	
	Transform localTrans;
	bool startsLeft;
	public void Awake()
	{
		paused = false;
		localTrans = transform;
		oldXPos = localTrans.position.x;
		originalXPos = oldXPos;
		FindStart();
		UpdateTarget();
	}
	
	
	public void Start () {
	}
	
	// Update is called once per frame
	public void Update () {
		if(!paused){
			// Movement stops once within 0.3 units of the target. The speed is multiplied by 60
			// per second, so moveSpeed 1 at 60 fps (deltaTime 1/60) moves 1 unit per frame.
			if(Vector3.Distance(localTrans.position, currentTarget.position) > 0.3f)localTrans.position = Vector3.MoveTowards(localTrans.position, currentTarget.position, moveSpeed * Time.deltaTime * 60);
			var newXpos =  localTrans.position.x;
			var offsetXpos = newXpos - oldXPos ;
			foreach(Cog cog in cogs)
			{
				var angles = cog.transform.eulerAngles;
				// Rotation follows distance rather than time: moving 0.5 along x with
				// rotationSpeed 20 adds 10 degrees to z.
				angles.z += offsetXpos * cog.rotationSpeed;
				cog.transform.eulerAngles = angles;
			}
			oldXPos = newXpos;
		}
		paused = false;
	}
	
	public void UpdateTarget(){
		if(goingRight)currentTarget = rightTarget;
		else currentTarget = leftTarget;
	}
	
	public void FindStart(){
		var leftDist = Vector3.Distance(localTrans.position, leftTarget.position);
		var rightDist = Vector3.Distance(localTrans.position, rightTarget.position);
		
		// A tie in distance also counts as closer to the left, which sets the left target.
		// startsLeft is only ever set true here, never back to false.
		if(!(leftDist > rightDist)){
			startsLeft = true;
			goingRight = false;
		}else goingRight = true;
	}
	public void Move(){
		goingRight = !goingRight;
		UpdateTarget();
	}
	
	public override void OnSceneExit () {
		// Only x is restored; y and z keep their current values.
		var position = transform.position;
		position.x = originalXPos;
		transform.position = position;
		if(startsLeft){
			goingRight = false;
			currentTarget = leftTarget;
		}else{
			goingRight = true;
			currentTarget = rightTarget;
		}
	}
	public override void OnSceneInit () {
	}
	public override void OnSceneEnter () {
	}
}
