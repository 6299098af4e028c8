/*
 * Drives a fifteen-orb counter console. A push reads the saved orb count, lights one
 * representation per orb with tick sounds, then either notifies the listeners on successTarget or
 * unlights the orbs again with failure sounds. Awake collects the IPBListener components on
 * successTarget once, and Run later forwards the push to them through PushButton. Start checks the
 * saved game; if the orb barrier bit is set, it hides activatorTarget and jumps every animation to
 * its end state. Each orb step is one AnimateRepresentation call, and the wait it returns spaces
 * the coroutine steps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OrbChartWheel : MonoBehaviour, IPBListener
{
	[NonSerialized]
	public const int orbsInChart = 15;

	/// <summary>
	/// One Animation per orb slot. SetOpen touches every index from 0 to orbsInChart-1, so all
	/// fifteen slots must be filled.
	/// </summary>
	public Animation[] representations = new Animation[orbsInChart];
	[Range(0, 1)]
	public float forwardDeltaRelative;
	[Range(0, 1)]
	public float backwardDeltaRelative;
	public GameObject successTarget;
	public GameObject activatorTarget;

	private List<IPBListener> successListeners = new List<IPBListener>();
	private OrbDoorSounds localSoundConfig;
	private SceneSounds sceneSounds;
	private AudioSourcePool audioSources;

	public void Awake()
	{
		localSoundConfig = SoundConfig.config.orbDoor;
		// Balanced by the Release call in OnDestroy.
		localSoundConfig.Retain();
		audioSources = GetComponent<AudioSourcePool>();

		if (successTarget)
		{
			foreach (MonoBehaviour m in successTarget.GetComponents<MonoBehaviour>())
			{
				if (m is IPBListener)
				{
					successListeners.Add(m as IPBListener);
				}
			}
		}
	}

	public void OnDestroy()
	{
		localSoundConfig.Release();
	}

	public void Start()
	{
		sceneSounds = transform.root.GetComponent<SceneSounds>();

		// Opens instantly if the orb barrier was already opened
		bool opened = false;
		SavedGame.Load(s =>
		{
			// Bit test on the openBarriers flags: the result is nonzero only when the Orb bit is
			// set.
			if ((s.openBarriers & Barrier.Orb) != 0)
			{
				opened = true;
			}
		});

		if (opened)
		{
			activatorTarget.SetActive(false);
			SetOpen();
		}
	}

	public void SetOpen()
	{
		// Setting normalizedTime to 1 with speed 1 and then playing shows the clip's final frame,
		// so the door appears already open without playing through.
		successTarget.animation[successTarget.animation.clip.name].normalizedTime = 1;
		successTarget.animation[successTarget.animation.clip.name].speed = 1;
		successTarget.animation.Play();

		foreach (MonoBehaviour m in successTarget.GetComponents<MonoBehaviour>())
		{
			if (m is PBAnimationActivator)
			{
				PBAnimationActivator act = m as PBAnimationActivator;
				act.customAnimationTarget[act.animationName].normalizedTime = 1;
				act.customAnimationTarget[act.animationName].speed = 1;
				act.customAnimationTarget.Play();
			}
		}

		for (int i = 0; i < orbsInChart; i++)
		{
			AnimateRepresentation(i, 1, 1, 1);
		}
	}

	public void PushButton()
	{
		foreach (IPBListener m in successListeners)
		{
			m.OnPushButton();
		}
	}

	public void OnPushButton()
	{
		StartCoroutine(Run());
	}

	public IEnumerator Run()
	{
		int orbsFound = 0;
		SavedGame.Load(s => { orbsFound = s.orbsFound.NumTrue(); });

		// Success is decided before clamping. The clamp only keeps CountUp from indexing past the
		// last representation, so 17 orbs found lights 15 and still succeeds.
		bool success = orbsFound >= orbsInChart;
		if (orbsFound > orbsInChart)
		{
			orbsFound = orbsInChart;
		}

		// Show small acknowledgment of number,
		SoundConfig.play(audioSources.GetIdle(), localSoundConfig.count_start, SoundPriority.Default, sceneSounds);
		yield return StartCoroutine(CountUp(orbsFound));

		// Then, react based on if you actually had or activated the console
		if (success)
		{
			PushButton();
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.door_open, SoundPriority.Default, sceneSounds);
		}
		else
		{
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fail_start, SoundPriority.Default, sceneSounds);
			yield return StartCoroutine(CountDown(orbsFound));
			SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fail_end, SoundPriority.Default, sceneSounds);
		}
	}

	public IEnumerator CountUp(int orbsFound)
	{
		if (orbsFound != 0)
		{
			for (int i = 0; i < orbsFound; i++)
			{
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.tick, SoundPriority.Default + 5, sceneSounds);

				// The last orb waits a full clip length, so its animation finishes before Run
				// reacts.
				if (i == (orbsFound - 1))
				{
					yield return AnimateRepresentation(i, 0, 1, 1);
				}
				else
				{
					yield return AnimateRepresentation(i, 0, 1, forwardDeltaRelative);
				}
			}
		}
	}

	public IEnumerator CountDown(int orbsFound)
	{
		if (orbsFound != 0)
		{
			for (int i = orbsFound - 1; i >= 0; i--)
			{
				SoundConfig.play(audioSources.GetIdle(), localSoundConfig.fail_tick, SoundPriority.Default + 5, sceneSounds);
				// Plays from the end frame at speed -1, so the orbs unlight from the highest index
				// down to 0.
				yield return AnimateRepresentation(i, 1, -1, backwardDeltaRelative);
			}
		}
	}

	public YieldInstruction AnimateRepresentation(int index, float normTime, float normSpeed, float relativeWait)
	{
		representations[index][representations[index].clip.name].normalizedTime = normTime;
		representations[index][representations[index].clip.name].speed = normSpeed;
		representations[index].Play();
		// The wait is clip length times relativeWait; a 0.4 second clip with 0.25 waits 0.1
		// seconds.
		return new WaitForSeconds(representations[index].clip.length * relativeWait);
	}
}
