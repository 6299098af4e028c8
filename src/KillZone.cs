/*
 * Kills objects of the trigging types when they enter this trigger, and can test a Player's
 * four-vertex outline against its rectangular area. When usesAudioSources is set, Awake builds an
 * inactive child AudioSource. Update keeps that source on the point of the area nearest the player
 * and switches its looping electric-arc or lava sound on or off as the player crosses a 20-unit
 * radius. A coroutine refreshes the source's priority, and pooled kill sounds are placed at the
 * same nearest point.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[System.Serializable]
public class KillZone : Lethal
{
	private Vector2[] _localAreaVertices;

	private Transform localTransform;

	private AudioSource emitterSoundSource;

	private Transform emitterSoundTransform;

	private bool playerNearby;

	private Vector2[] o_vertices;

	/// <summary>
	/// Box corners in local space, computed on first read and then cached. NearbyPlayerPosition
	/// treats element 0 as the minimum corner and element 2 as the maximum.
	/// </summary>
	public Vector2[] localAreaVertices
	{
		get
		{
			if (_localAreaVertices == null)
			{
				_localAreaVertices = MathOfPlanes.GetVertsFromBox(this);
			}
			return _localAreaVertices;
		}
	}

	public KillZone()
	{
		// Reused buffer for the player's four transformed vertices, so OnPlayerEnter allocates
		// nothing per call.
		o_vertices = new Vector2[4];
	}

	public override void Awake()
	{
		base.Awake();
		base.audioSources.createGameObjects = true;
		localTransform = base.transform;
		if (!usesAudioSources)
		{
			return;
		}
		// The emitter is a child of the zone, so the localPosition set from NearbyPlayerPosition
		// is in zone space. It starts inactive, and Update activates it once the player comes
		// near.
		GameObject emitter = new GameObject("emitterSource", typeof(AudioSource));
		emitterSoundTransform = emitter.transform;
		emitterSoundTransform.parent = localTransform;
		if (Player.player)
		{
			UpdateEmitterPosition();
		}
		emitterSoundSource = emitter.GetComponent<AudioSource>();
		emitterSoundSource.rolloffMode = AudioRolloffMode.Linear;
		// Linear rolloff: full volume within 1 unit, fading to silence at 12.
		emitterSoundSource.minDistance = 1f;
		emitterSoundSource.maxDistance = 12f;
		emitter.SetActive(false);
	}

	public void StartLoopSound()
	{
		// Every LethalSound other than Electricity loops the lava clip.
		if (sound == LethalSound.Electricity)
		{
			AudioSource emitter = emitterSoundSource;
			emitter.loop = true;
			SoundConfig.play(emitter, localSoundConfig.electricArc, SoundPriority.Loop(((Component)emitterSoundSource).transform.position), sceneSounds);
		}
		else
		{
			AudioSource emitter2 = emitterSoundSource;
			emitter2.loop = true;
			SoundConfig.play(emitter2, localSoundConfig.lava, SoundPriority.Loop(((Component)emitterSoundSource).transform.position), sceneSounds);
		}
	}

	public void UpdateEmitterPosition()
	{
		emitterSoundTransform.localPosition = NearbyPlayerPosition();
	}

	public bool PlayerAtNearbyDistance()
	{
		// Squared distance compared with 20*20 = 400, i.e. the player is within 20 units of the
		// emitter, without taking a square root.
		return ((((Component)Player.player).transform.position - emitterSoundTransform.position)).sqrMagnitude < (20 * 20);
	}

	public override AudioSource GetAudioSource()
	{
		// Pooled kill sounds are moved to the same nearest point as the loop emitter, so they play
		// from the part of the zone closest to the player.
		AudioSource source = base.audioSources.GetIdle();
		((Component)source).transform.localPosition = NearbyPlayerPosition();
		return source;
	}

	public Vector3 NearbyPlayerPosition()
	{
		Vector3 result;
		if (Player.player)
		{
			// Clamps the player's position, in zone space, to the rectangle between vertex 0 and
			// vertex 2. Example: vertex 0 = (-1,-1), vertex 2 = (1,1) and the player at (3, 0.5)
			// give x = max(-1, min(1, 3)) = 1 and y = 0.5. With no player, the origin is returned.
			Vector3 playerPosition = localTransform.InverseTransformPoint(Player.position);
			float closestX = Mathf.Min(localAreaVertices[2].x, playerPosition.x);
			float closestY = Mathf.Min(localAreaVertices[2].y, playerPosition.y);
			float x = Mathf.Max(localAreaVertices[0].x, closestX);
			float y = Mathf.Max(localAreaVertices[0].y, closestY);
			result = new Vector3(x, y, localTransform.position.z);
		}
		else
		{
			result = Vector3.zero;
		}
		return result;
	}

	public void Start()
	{
		// The emitter exists only when audio sources are used, so sceneSounds and the priority
		// loop are set up only then.
		if (usesAudioSources)
		{
			sceneSounds = ((Component)base.transform.root).GetComponent<SceneSounds>();
			StartCoroutine(MaintainPriorities());
		}
	}

	public IEnumerator MaintainPriorities()
	{
		while (true)
		{
			// Priority is re-rated every 0.2 s from the emitter's current world position, not
			// every frame.
			emitterSoundSource.priority = SoundPriority.Loop(emitterSoundTransform.position);
			yield return new WaitForSeconds(0.2f);
		}
	}

	public void Update()
	{
		if (usesAudioSources && Player.player)
		{
			UpdateEmitterPosition();
			// Sound changes only on a transition. playerNearby starts false, so the first frame
			// with the player in range turns the loop on.
			bool wasNearby = playerNearby;
			playerNearby = PlayerAtNearbyDistance();
			if (wasNearby != playerNearby)
			{
				if (playerNearby)
				{
					((Component)emitterSoundSource).gameObject.SetActive(true);
					StartLoopSound();
				}
				else
				{
					((Component)emitterSoundSource).gameObject.SetActive(false);
				}
			}
		}
	}

	public void OnDisable()
	{
		// The emitter is created only when usesAudioSources is set, hence the null check here and
		// in OnEnable.
		if (emitterSoundSource)
		{
			emitterSoundSource.enabled = false;
		}
	}

	public void OnEnable()
	{
		if (emitterSoundSource)
		{
			emitterSoundSource.enabled = true;
		}
	}

	public void OnTriggerEnter(Collider other)
	{
		// Looks the type up on the entering collider itself, not on its rigidbody as KillCollider
		// does. Each matching type gives its own Kill call.
		foreach (Type i in _triggingTypes)
		{
			Component triggingComponent = other.GetComponent(i);
			if ((Component)triggingComponent)
			{
				Kill(triggingComponent);
			}
		}
	}

	public bool KillsPlayer()
	{
		// True when typeof(Player) is among the resolved trigging types.
		return RuntimeServices.op_Member(typeof(Player), _triggingTypes);
	}

	public void OnPlayerEnter(Player player)
	{
		// Brings the player's four vertices into this zone's local space and kills only if that
		// quad overlaps the zone's rectangle.
		OtherToLocal.Transformed4(player.localTransform, localTransform, player.verts, ref o_vertices);
		if (MathOfIntersection.HasIntersection(localAreaVertices, o_vertices))
		{
			base.Kill(player);
		}
	}

	public void OnDrawGizmos()
	{
		Gizmos.DrawIcon(this.transform.position, "Killzone.png", true);
	}
}
