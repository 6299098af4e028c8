// Stand-in for Unity's audio (UnityEngine.AudioSource, AudioClip, AudioListener, AudioSettings): playback state
// and timing for real, no sound is made. A clip without art is one second of 44100 samples.
using System;

namespace UnityEngine
{
	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public sealed class AudioClip : Object
	{
		public int samples = 44100;
		public int frequency = 44100;
		public int channels = 1;
		public bool isReadyToPlay { get { return true; } }
		public float length { get { return frequency > 0 ? samples / (float)frequency : 0f; } }
	}

	public sealed class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public sealed class AudioSettings
	{
		/// <summary>
		/// Here dspTime follows real time since start, rather than the audio system's clock that
		/// Unity uses.
		/// </summary>
		public static double dspTime { get { return Time.realtimeSinceStartup; } }
		public static int outputSampleRate { get { return 44100; } }
	}

	public sealed class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public int priority = 128;
		public float panLevel = 1f, pan, spread, dopplerLevel = 1f;
		public float minDistance = 1f, maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public bool bypassEffects, bypassListenerEffects, bypassReverbZones, ignoreListenerVolume, ignoreListenerPause;
		float m_time, m_delay;
		bool m_playing, m_paused;
		double m_endDsp = double.MaxValue;

		public bool isPlaying { get { return m_playing && !m_paused; } }
		public float time
		{
			get { return m_time; }
			set { m_time = Math.Max(0f, value); }
		}
		public int timeSamples
		{
			get { return clip != null ? (int)(m_time * clip.frequency) : 0; }
			set { m_time = clip != null && clip.frequency > 0 ? value / (float)clip.frequency : 0f; }
		}

		public void Play() { PlayDelayed(0f); }
		public void Play(ulong delay) { PlayDelayed(delay / 44100f); }
		public void PlayDelayed(float delay)
		{
			if (!(bool)clip) { m_playing = false; return; }
			m_playing = true; m_paused = false; m_time = 0f; m_delay = Math.Max(0f, delay); m_endDsp = double.MaxValue;
		}
		public void PlayScheduled(double time) { PlayDelayed((float)(time - AudioSettings.dspTime)); }
		public void SetScheduledStartTime(double time) { m_delay = Math.Max(0f, (float)(time - AudioSettings.dspTime)); }
		public void SetScheduledEndTime(double time) { m_endDsp = time; }
		/// <summary>
		/// The body is empty, so the clip is not played and no time or state is kept for it, unlike
		/// Unity, which plays the clip on this source.
		/// </summary>
		public void PlayOneShot(AudioClip clip) { }
		public void PlayOneShot(AudioClip clip, float volumeScale) { }
		public void Stop() { m_playing = m_paused = false; m_time = 0f; m_delay = 0f; }
		public void Pause() { if (m_playing) m_paused = true; }
		public void UnPause() { m_paused = false; }

		// Audio runs on real time: a paused game (timeScale 0) still plays.
		internal override void EngineUpdate(float deltaTime)
		{
			if (!m_playing || m_paused || (AudioListener.pause && !ignoreListenerPause)) return;
			if (!(bool)clip) { Stop(); return; }
			float dt = Time.unscaledDeltaTime;
			if (m_delay > 0f)
			{
				float used = Math.Min(m_delay, dt);
				m_delay -= used; dt -= used;
				if (m_delay > 0f) return;
			}
			m_time += dt * Math.Abs(pitch);
			float len = clip.length;
			if (AudioSettings.dspTime >= m_endDsp) Stop();
			else if (m_time >= len)
			{
				if (loop && len > 0f) m_time %= len;
				else Stop();
			}
		}
	}
}
