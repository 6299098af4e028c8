/*
 * Drives a robot that wakes on a push button, walks sideways, and can be made to tumble, which
 * launches a VoltWalker resting on it. OnPushButton plays the wakeup animation, and
 * OnWakeupTrigger then starts walking. A second push while walking crossfades to the tumble.
 * onMidTumbleTrigger turns the VoltWalker to face the launch, pushes it away, and briefly makes
 * the head colliders triggers. FixedUpdate moves the rigidbody only while walking, using sinkSpeed
 * after Sink has been called. OnSceneExit restores the flags, the idle animation and the starting
 * local position.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class Robot : SceneBehaviour, IPBListener
{
	public exSpriteAnimation bodymove; 
	public Direction direction;
	public Animation voltEjecter;
	public RobotVoltWalkerLanding voltWalkerLanding;
	
	private RobotSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private AudioSourcePool audioSources;

	private Transform localTransform;
	public BoxCollider[] headColliders;

	private GameObject parent;
  	/// <summary>
  	/// Walking velocity in units per second. Direction.Right subtracts it, so a Right robot moves
  	/// toward negative x.
  	/// </summary>
  	private Vector3 speed = new Vector3(2f, 0f, 0f);
  	/// <summary>
  	/// Replaces the walking velocity while sinking, whatever the direction. For example, over a
  	/// 0.02 s step the body moves by (0.02, -0.06, 0).
  	/// </summary>
  	private Vector3 sinkSpeed = new Vector3(1f, -3f, 0f);
  	private Vector3 resetPosition;

	private bool isActive = false;
	private bool _isShutDown = false;
	private bool walk = false;
	private bool moved = false;
	private bool sinking;
	private float tumbleTime;
	
	public void Awake()
  	{
		localTransform = transform;
		localSoundConfig = SoundConfig.config.robot;
		// Retained here and released in OnDestroy, so the two calls stay paired for the robot's
		// lifetime.
		localSoundConfig.Retain();
		audioSources = GetComponent<AudioSourcePool>();
    	resetPosition = transform.localPosition;
	}
	
	public void Start()
	{
		// Fetched in Start from the root object's components and then passed to every sound this
		// robot plays.
		sceneSounds = transform.root.GetComponent<SceneSounds>();
	}
	
	public void OnDestroy()
	{
		localSoundConfig.Release();
	}

	public override void OnPushButton()
	{
		if(isActive == true)
		{
	  		if(walk == true)
			{
				animation.CrossFade("tumble 1");
				tumbleTime = Time.time;
				walk = false;
			}
		}
		else
		{
			// _isShutDown becomes true on waking and is cleared only by RobotVoltWalkerLanding or
			// OnSceneExit. So after a tumble, another push does nothing until a VoltWalker lands
			// on the robot.
			if(_isShutDown == false)
			{
				animation.Play("wakeup");
				isActive = true;
				_isShutDown = true;
			}
		}
	}

  	public void OnWakeupTrigger()
  	{
		// moved is set by onMidTumbleTrigger. A robot that has already launched its walker tumbles
		// again instead of walking.
		if(moved == true)
		{
			animation.CrossFade("tumble 1");
			tumbleTime = Time.time;
		}
  		else
		{
			animation.Play("walk2");
      		walk = true;
  		}
	}

	public void OnWalkTrigger()
	{
	}

 	public void initSound()
	{
    	SoundConfig.play(audioSources.GetIdle(), localSoundConfig.init, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
	}
  	public void stopSound()
	{
	    SoundConfig.play(audioSources.GetIdle(), localSoundConfig.stop, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
  	}
  	public void footstepSound()
	{
	    SoundConfig.play(audioSources.GetIdle(), localSoundConfig.footsteps, SoundPriority.NearbyObject(localTransform.position), sceneSounds);
  	}
	
  	/// <summary>
  	/// Returns to idle and inactive but leaves _isShutDown set, so the next push still needs a
  	/// VoltWalker landing first.
  	/// </summary>
  	public void OnTumbleTrigger()
  	{
	    animation.Play("idle");
	    isActive = false;
  	}
	
	public void onMidTumbleTrigger() 
	{
		VoltWalker vw = voltWalkerLanding.voltWalker;
	
		// TransformPoint(up) minus the position is the ejecter's local up axis in world space,
		// including its scale, scaled here by 100. The force applied below is 10 times this, so it
		// is 1000 times that axis.
		Vector3 v = 100f*
			(voltEjecter.transform.TransformPoint(Vector3.up) - voltEjecter.transform.position);
		// The sign of the launch direction's x sets which way the VoltWalker faces: positive gives
		// scale.x 1, and zero or negative gives -1.
		if(v.x > 0)
		{
			if(vw)
			{
				Vector3 scale = vw.transform.localScale;
				scale.x = 1f;
				vw.transform.localScale = scale;
			}
		}
		else
		{
			if(vw)
			{
				Vector3 scale = vw.transform.localScale;
				scale.x = -1f;
				vw.transform.localScale = scale;
			}
		}

		// Head colliders stop blocking contact while the walker is launched. ShootVoltWalker turns
		// them solid again after 2 seconds.
		foreach(BoxCollider c in headColliders)
		{
			c.isTrigger = true;
		}

		if(vw)
			vw.rigidbody.AddForce(10f * v);
		StartCoroutine(ShootVoltWalker());
		moved = true;
		isActive = false;
	}
	
	public IEnumerator ShootVoltWalker()
	{
		yield return new WaitForSeconds(2f);
		foreach(BoxCollider c in headColliders)
		{
			c.isTrigger = false;
		}
	}
	
	public void Sink()
	{
		sinking = true;
	}

	public void StopSink()
	{
		sinking = false;
	}

	public override void OnSceneExit()
	{
		_isShutDown = walk = moved = isActive = false;
		animation.Play("idle");
		transform.localPosition = resetPosition;
	}

	[Serializable]
	public enum Direction { Left, Right }; 
	
	public bool isShutDown
	{
		get
		{ 
			return _isShutDown;
		}
		set
		{
			_isShutDown = value;
		}
	}

	public void Update()
	{
		// Drives the sprite frame from the walk2 clip time. The time is wrapped into the current
		// sprite clip, then located in frameTimes. A miss returns the complement of the insertion
		// point, so ~n is the first frame whose time is greater than t. With frameTimes [0.1, 0.2,
		// 0.3] and t 0.15, the search returns -2, giving frame 1. An exact hit on 0.2 also gives
		// 1.
		float t = animation["walk2"].time;
		exSpriteAnimState s = bodymove.GetCurrentAnimation();
		t = s.clip.WrapSeconds(t, s.wrapMode);
		int n = s.frameTimes.BinarySearch(t);
		if(n < 0) n = ~n;
		bodymove.SetFrame("Body Rotation", n);
	}

	public void FixedUpdate()
	{
		  // The robot moves only while walk is set. Sinking takes precedence over the facing
		  // direction.
		  if(walk == true)
		  {
		    if(sinking) 
				rigidbody.MovePosition(rigidbody.position + sinkSpeed * Time.deltaTime);
		    else if(direction == Direction.Right)
				rigidbody.MovePosition(rigidbody.position + -speed * Time.deltaTime);
		    else
		    	rigidbody.MovePosition(rigidbody.position + speed * Time.deltaTime);
		  }
	}
}
