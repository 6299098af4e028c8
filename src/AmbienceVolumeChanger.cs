/*
 * Blends one ambience channel's volume between a start-side level and an end-side level, according
 * to where a Player stands inside a box trigger. Each side's level comes from a linked
 * AmbienceTrigger, from a named entry in AmbienceConfig's database, or from a plain field.
 * OnTriggerStay records the player's position and marks the volume dirty. A coroutine started in
 * Start then sends at most one AmbienceVolumeCommand per 0.025 s tick, while OnEnter and OnEscape
 * send one at once. Entering starts a linked trigger or sends a database-side
 * AmbienceTriggerCommand, and leaving may stop a linked trigger.
 */
using System;
using System.Collections;
using System.Text;
using Boo.Lang;
using Boo.Lang.Runtime;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
[Serializable]
public class AmbienceVolumeChanger : BasicGenericTriggerArea<Player>
{
	public AmbienceControllerIndex controller;

	public AmbienceVolumeChangerVolumeType startSideVolumeType;

	public AmbienceTrigger startTrigger;

	public string startVolumeName;

	public float startVolume = 96f;

	public bool startIsMusic;

	public AmbienceVolumeChangerVolumeType endSideVolumeType;

	public AmbienceTrigger endTrigger;

	public string endVolumeName;

	public float endVolume;

	public bool endIsMusic;

	public AmbienceVolumeChangerInterpolation interpolation;

	public AmbienceVolumeChangerDirection direction;

	public AmbiencePriority channel;

	public float panicFadeInTime;

	public float panicDuration;

	public float panicOnlyOnce;

	/// <summary>
	/// Filled by UpdateAudioClip from the chosen database entry; OnEnter uses it to pick Music or
	/// Ambience sound priority.
	/// </summary>
	[SerializeField]
	private bool isMusic;

	/// <summary>
	/// Set by UpdateAudioClip and passed in the AmbienceTriggerCommand that OnEnter sends.
	/// </summary>
	[SerializeField]
	private AudioClip clip;

	/// <summary>
	/// Set by NewVolume and cleared after each UpdateVolume, so the coroutine sends a command only
	/// when a new position has arrived.
	/// </summary>
	private bool dirtyVolume;

	/// <summary>
	/// World-space position of the last component passed to NewVolume; UpdateVolume maps it into
	/// the box's local space.
	/// </summary>
	private Vector3 currentPosition;

	[NonSerialized]
	private BoxCollider _boxCollider;

	/// <summary>
	/// Cached on first use; Unity's overloaded bool test also fetches the component again if the
	/// cached one was destroyed.
	/// </summary>
	public virtual BoxCollider boxCollider
	{
		get
		{
			if (!_boxCollider)
			{
				_boxCollider = GetComponent<BoxCollider>();
			}
			return _boxCollider;
		}
	}

	[NonSerialized]
	private Transform _localTransform;

	public virtual Transform localTransform
	{
		get
		{
			if (!_localTransform)
			{
				_localTransform = transform;
			}
			return _localTransform;
		}
	}

	/// <summary>
	/// These three fields are cache keys for corners: OnDrawGizmos rebuilds the outline only when
	/// the transform matrix, box size or box center changes.
	/// </summary>
	[NonSerialized]
	private Matrix4x4 appliedMat4x4;

	[NonSerialized]
	private Vector2[] corners;

	[NonSerialized]
	private Vector3 boxSize;

	[NonSerialized]
	private Vector3 boxPosition;

	/// <summary>
	/// Precedence: the start trigger's activeVolume when set to FetchVolumeFromTrigger and a
	/// trigger is linked; the database default when set to FetchVolumeFromDatabase and the entry
	/// exists; otherwise startVolume, including FetchVolumeFromTrigger with no trigger linked.
	/// </summary>
	public virtual float activeStartVolume
	{
		get
		{
			return (startSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromTrigger && startTrigger)
				? startTrigger.activeVolume
				: ((startSideVolumeType != AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase || startAmbienceSet == null)
					? startVolume
					: startAmbienceSet.defaultVolume);
		}
	}

	public virtual float activeEndVolume
	{
		get
		{
			return (endSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromTrigger && endTrigger)
				? endTrigger.activeVolume
				: ((endSideVolumeType != AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase || endAmbienceSet == null)
					? endVolume
					: endAmbienceSet.defaultVolume);
		}
	}

	private AmbienceSet _startAmbienceSet;

	/// <summary>
	/// Looked up lazily by startVolumeName. A failed lookup leaves null, so the next read tries
	/// again; a found entry stays cached until FindStartAmbienceSet runs, even if the name changes.
	/// </summary>
	public virtual AmbienceSet startAmbienceSet
	{
		get
		{
			if (_startAmbienceSet == null)
			{
				AmbienceConfig.config.database.TryGetValue(startVolumeName, out _startAmbienceSet);
			}
			return _startAmbienceSet;
		}
	}

	private AmbienceSet _endAmbienceSet;

	public virtual AmbienceSet endAmbienceSet
	{
		get
		{
			if (_endAmbienceSet == null)
			{
				AmbienceConfig.config.database.TryGetValue(endVolumeName, out _endAmbienceSet);
			}
			return _endAmbienceSet;
		}
	}

	/// <summary>
	/// Decibel value last sent; OnEscape checks it for exactly zero before stopping a trigger.
	/// </summary>
	private float lastVolumeValue;

	/// <summary>
	/// Forces a fresh lookup that replaces the cached entry, or clears it when the name is not
	/// found.
	/// </summary>
	public virtual void FindStartAmbienceSet()
	{
		AmbienceConfig.config.database.TryGetValue(startVolumeName, out _startAmbienceSet);
	}

	public virtual void FindEndAmbienceSet()
	{
		AmbienceConfig.config.database.TryGetValue(endVolumeName, out _endAmbienceSet);
	}

	public virtual void OnDrawGizmos()
	{
		if (corners == null || appliedMat4x4 != localTransform.localToWorldMatrix || boxSize != boxCollider.size || boxPosition != boxCollider.center)
		{
			appliedMat4x4 = localTransform.localToWorldMatrix;
			boxSize = boxCollider.size;
			boxPosition = boxCollider.center;
			corners = MathOfPlanes.GetVertsFromBox(this);
			// Converts each corner from local to world space in place; enumerate yields
			// index/value pairs, and item[0] is the index.
			foreach (object[] item in Builtins.enumerate(corners))
			{
				object key = item[0];
				corners[RuntimeServices.NormalizeArrayIndex(corners, RuntimeServices.UnboxInt32(key))] = transform.TransformPoint(corners[RuntimeServices.NormalizeArrayIndex(corners, RuntimeServices.UnboxInt32(key))]);
			}
		}
		Vector3 position = transform.position;
		float startSideVolume = activeStartVolume;
		float endSideVolume = activeEndVolume;
		// The icon moves 1.5 units left for a non-zero start side and right for a non-zero end
		// side, so when both sides are non-zero it ends up back at the center.
		if (startSideVolume != 0f)
		{
			position = new Vector3(position.x - 1.5f, position.y, position.z);
		}
		if (endSideVolume != 0f)
		{
			position = new Vector3(position.x + 1.5f, position.y, position.z);
		}
		if (startSideVolume != 0f && endSideVolume != 0f)
		{
			Gizmos.color = Color.green;
			Gizmos.DrawLine(base.transform.TransformPoint(boxCollider.center - 0.5f * new Vector3(boxCollider.size.x, 0f)), base.transform.TransformPoint(boxCollider.center + 0.5f * new Vector3(boxCollider.size.x, 0f)));
		}
		Gizmos.DrawIcon(position, "Volume.png", true);
		Gizmos.color = Color.white;
		// Draws the four outline edges and the diagonal from corner 0 to corner 2, reading four
		// corners from GetVertsFromBox.
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[3]);
		Gizmos.DrawLine(corners[3], corners[0]);
		Gizmos.DrawLine(corners[0], corners[2]);
	}

	public virtual void Start()
	{
		StartCoroutine(VolumeChangeLoop());
	}

	public virtual void UpdateVolume()
	{
		Vector3 localPosition = transform.InverseTransformPoint(currentPosition);
		Func<float, float> decibelToLinear = SoundTool.DecibelToLinear;
		Func<float, float> linearToDecibel = SoundTool.LinearToDecibel;
		float startSideVolume = activeStartVolume;
		float endSideVolume = activeEndVolume;
		// The start side sits on the minimum face and the end side on the maximum face, along
		// local x for LeftToRight and local y otherwise; outside the box, InverseLerp clamps to
		// the nearer side's volume.
		Vector3 boxMin = boxCollider.center - 0.5f * boxCollider.size;
		Vector3 boxMax = boxCollider.center + 0.5f * boxCollider.size;
		// The weights are clamped fractions of the width along the blend axis, so they sum to 1
		// inside the box. For example, with start -20, end 0, Logarithmic,
		// a size of 1 and a player 0.25 from the left face, the value is 0*0.25 + -20*0.75 = -15.
		// Any other setting mixes in linear gain and converts back to decibels.
		float blendedVolume = ((interpolation != AmbienceVolumeChangerInterpolation.Logarithmic) ? ((direction != AmbienceVolumeChangerDirection.LeftToRight) ? linearToDecibel(decibelToLinear(endSideVolume) * Mathf.InverseLerp(boxMin.y, boxMax.y, localPosition.y) + decibelToLinear(startSideVolume) * Mathf.InverseLerp(boxMax.y, boxMin.y, localPosition.y)) : linearToDecibel(decibelToLinear(endSideVolume) * Mathf.InverseLerp(boxMin.x, boxMax.x, localPosition.x) + decibelToLinear(startSideVolume) * Mathf.InverseLerp(boxMax.x, boxMin.x, localPosition.x))) : ((direction != AmbienceVolumeChangerDirection.LeftToRight) ? (endSideVolume * Mathf.InverseLerp(boxMin.y, boxMax.y, localPosition.y) + startSideVolume * Mathf.InverseLerp(boxMax.y, boxMin.y, localPosition.y)) : (endSideVolume * Mathf.InverseLerp(boxMin.x, boxMax.x, localPosition.x) + startSideVolume * Mathf.InverseLerp(boxMax.x, boxMin.x, localPosition.x))));
		// A command goes out even when the value is unchanged.
		AmbienceVolumeCommand ambienceVolumeCommand = new AmbienceVolumeCommand();
		ambienceVolumeCommand.controllerIndex = controller;
		ambienceVolumeCommand.value = blendedVolume;
		ambienceVolumeCommand.channel = channel;
		AmbienceController.Command(ambienceVolumeCommand);
		lastVolumeValue = blendedVolume;
	}

	/// <summary>
	/// Positions from several OnTriggerStay calls within one 0.025 s tick collapse into a single
	/// command that uses the latest position.
	/// </summary>
	public virtual IEnumerator VolumeChangeLoop()
	{
		for (; ; )
		{
			if (dirtyVolume)
			{
				UpdateVolume();
				dirtyVolume = false;
			}
			yield return new WaitForSeconds(0.025f);
		}
	}

	/// <summary>
	/// Only records the position; nothing is sent until the next tick or an explicit UpdateVolume.
	/// </summary>
	public virtual void NewVolume(Component c)
	{
		currentPosition = c.transform.position;
		dirtyVolume = true;
	}

	/// <summary>
	/// Treated as leaving with no player, so the volume is recomputed from the last recorded
	/// position and the stop rules below always run.
	/// </summary>
	public override void OnDead()
	{
		OnEscape(null);
	}

	/// <summary>
	/// Recomputes at once from the exit position instead of waiting for the next tick.
	/// </summary>
	public override void OnEscape(Player player)
	{
		if (player)
		{
			NewVolume(player);
		}
		UpdateVolume();
		dirtyVolume = false;
		if (!player || lastVolumeValue == 0f)
		{
			// Stops the start trigger only if its volume is non-zero and the end side is silent.
			// That means either an end trigger with volume 0, or no end trigger and endVolume 0;
			// for example, start trigger at -10 with no end trigger and endVolume 0 is stopped.
			if (startTrigger && startTrigger.volume != 0 && (!endTrigger || endTrigger.volume == 0) && (endTrigger || endVolume == 0f))
			{
				startTrigger.TrigStop(true);
			}
			else if (endTrigger && endTrigger.volume != 0 && (!startTrigger || startTrigger.volume == 0) && (startTrigger || startVolume == 0f))
			{
				endTrigger.TrigStop(true);
			}
		}
	}

	/// <summary>
	/// Any collider carrying a Player reports its position on each physics step; the coroutine
	/// throttles the resulting commands.
	/// </summary>
	public virtual void OnTriggerStay(Collider other)
	{
		if (other.GetComponent<Player>())
		{
			NewVolume(other);
		}
	}

	/// <summary>
	/// Precedence: a linked start trigger with non-zero volume, then a linked end trigger, then a
	/// database-sourced side.
	/// </summary>
	public override void OnEnter(Player player)
	{
		if (startTrigger && startTrigger.volume != 0)
		{
			startTrigger.TrigStart(true);
		}
		else if (endTrigger && endTrigger.volume != 0)
		{
			endTrigger.TrigStart(true);
		}
		else if (activeStartVolume != 0f || activeEndVolume != 0f)
		{
			bool startFromDatabase = startSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase;
			bool endFromDatabase = endSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase;
			float volume = 0f;
			bool hasDatabaseSide = false;
			// The start side is checked first, so the end side is used only when the start side is
			// silent or not database-sourced.
			if (activeStartVolume != 0f && startFromDatabase)
			{
				volume = activeStartVolume;
				// Renames the GameObject to the entry name, and the command below reads that name
				// back.
				base.name = startVolumeName;
				hasDatabaseSide = true;
			}
			else if (activeEndVolume != 0f && endFromDatabase)
			{
				volume = activeEndVolume;
				base.name = endVolumeName;
				hasDatabaseSide = true;
			}
			if (hasDatabaseSide)
			{
				AmbienceTriggerCommand ambienceTriggerCommand = new AmbienceTriggerCommand();
				ambienceTriggerCommand.controllerIndex = controller;
				ambienceTriggerCommand.restart = false;
				ambienceTriggerCommand.name = base.name;
				ambienceTriggerCommand.clip = clip;
				ambienceTriggerCommand.volume = volume;
				ambienceTriggerCommand.priority = channel;
				ambienceTriggerCommand.audioPriority = isMusic ? SoundPriority.Music : SoundPriority.Ambience;
				ambienceTriggerCommand.fadeInTime = panicFadeInTime;
				ambienceTriggerCommand.duration = panicDuration;
				ambienceTriggerCommand.onlyOnce = false;
				AmbienceController.Command(ambienceTriggerCommand);
			}
		}
		// Sends the position-based volume right away and clears the flag, so the coroutine does
		// not send it a second time.
		NewVolume(player);
		UpdateVolume();
		dirtyVolume = false;
	}

	/// <summary>
	/// Copies the clip and the music flag from the same side that OnEnter would pick. An exception
	/// while reading the entry is logged with both names run together and the GameObject's name.
	/// </summary>
	public virtual void UpdateAudioClip()
	{
		try
		{
			bool startFromDatabase = startSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase;
			bool endFromDatabase = endSideVolumeType == AmbienceVolumeChangerVolumeType.FetchVolumeFromDatabase;
			if (activeStartVolume != 0f && startFromDatabase)
			{
				if (!startAmbienceSet.clipLink)
				{
					// An empty link or clip is only logged; the assignment below still runs.
					Debug.Log(new StringBuilder("Got empty cliplink for '").Append(startAmbienceSet.name).Append("'")
						.ToString(), this);
				}
				else if (!startAmbienceSet.clipLink.clip)
				{
					Debug.Log(new StringBuilder("Got empty clip for '").Append(startAmbienceSet.name).Append("'")
						.ToString(), this);
				}
				clip = startAmbienceSet.clipLink.clip;
				isMusic = startAmbienceSet.classification == AmbienceClassification.Music;
			}
			else if (activeEndVolume != 0f && endFromDatabase)
			{
				if (!endAmbienceSet.clipLink)
				{
					Debug.Log(new StringBuilder("Got empty cliplink for '").Append(endAmbienceSet.name).Append("'")
						.ToString(), this);
				}
				else if (!endAmbienceSet.clipLink.clip)
				{
					Debug.Log(new StringBuilder("Got empty clip for '").Append(endAmbienceSet.name).Append("'")
						.ToString(), this);
				}
				clip = endAmbienceSet.clipLink.clip;
				isMusic = endAmbienceSet.classification == AmbienceClassification.Music;
			}
		}
		catch (Exception ex)
		{
			Debug.LogError(new StringBuilder("Could not fetch clip '").Append(startVolumeName).Append(endVolumeName).Append("' for ")
				.Append(gameObject.name)
				.Append("\n")
				.Append(ex)
				.ToString(), this);
		}
	}
}
