// Stand-in for Unity's legacy animation system (UnityEngine.Animation, AnimationState, AnimationClip):
// clip timing for real (time, speed, wrap modes, queues), no curves are sampled. Art is not present, so an
// unknown state name gets a blank placeholder clip of one second.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum WrapMode { Default = 0, Once = 1, Clamp = 1, Loop = 2, PingPong = 4, ClampForever = 8 }
	public enum QueueMode { CompleteOthers = 0, PlayNow = 2 }
	public enum PlayMode { StopSameLayer = 0, StopAll = 4 }
	public enum AnimationBlendMode { Blend = 0, Additive = 1 }

	public class TrackedReference
	{
		public static implicit operator bool(TrackedReference exists) { return (object)exists != null; }
	}

	public class AnimationClip : Object
	{
		public float length = 1f;
		public float frameRate = 60f;
		public WrapMode wrapMode;
		public bool legacy = true;
		public Bounds localBounds;
	}

	public sealed class AnimationState : TrackedReference
	{
		internal Animation m_owner;
		internal bool m_enabled;
		public string name;
		public AnimationClip clip;
		public float time;
		public float speed = 1f;
		public float weight;
		public int layer;
		public WrapMode wrapMode;
		public AnimationBlendMode blendMode;

		internal AnimationState(Animation owner, AnimationClip clip, string name)
		{
			m_owner = owner; this.clip = clip; this.name = name; wrapMode = clip.wrapMode;
		}

		public float length { get { return clip.length; } }
		public float normalizedTime
		{
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
		public float normalizedSpeed
		{
			get { return length > 0f ? speed / length : 0f; }
			set { speed = value * length; }
		}
		public bool enabled
		{
			get { return m_enabled; }
			set { m_enabled = value; if (value && weight == 0f) weight = 1f; }
		}

		internal WrapMode EffectiveWrapMode
		{
			get
			{
				WrapMode w = wrapMode != WrapMode.Default ? wrapMode : clip.wrapMode != WrapMode.Default ? clip.wrapMode : m_owner.wrapMode;
				return w == WrapMode.Default ? WrapMode.Once : w;
			}
		}

		internal void Stop() { m_enabled = false; time = 0f; }

		// Advances the clock; a once-clip stops (and rewinds) when it runs off either end.
		internal void Advance(float deltaTime)
		{
			time += deltaTime * speed;
			WrapMode w = EffectiveWrapMode;
			if (w != WrapMode.Once) return;
			if ((speed > 0f && time >= length) || (speed < 0f && time <= 0f)) Stop();
		}
	}

	public sealed class Animation : Behaviour, IEnumerable
	{
		AnimationClip m_clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public bool animatePhysics;
		[NonSerialized] internal List<AnimationState> m_states = new List<AnimationState>();
		[NonSerialized] internal List<KeyValuePair<string, PlayMode>> m_queue = new List<KeyValuePair<string, PlayMode>>();
		[NonSerialized] int m_statesOf;

		// The state list belongs to this component; a copy made by Instantiate starts with fresh states.
		List<AnimationState> States
		{
			get
			{
				if (m_statesOf != GetInstanceID() || m_states == null)
				{
					var old = m_states ?? new List<AnimationState>();
					m_states = new List<AnimationState>();
					m_queue = new List<KeyValuePair<string, PlayMode>>();
					m_statesOf = GetInstanceID();
					foreach (var s in old) AddState(s.clip, s.name).wrapMode = s.wrapMode;
				}
				return m_states;
			}
		}

		public AnimationClip clip
		{
			get
			{
				if ((object)m_clip == null) m_clip = new AnimationClip { name = "Default" };
				return m_clip;
			}
			set { m_clip = value; }
		}

		public bool isPlaying { get { foreach (var s in States) if (s.m_enabled) return true; return false; } }

		public AnimationState this[string name]
		{
			get
			{
				if (name == null) return null;
				foreach (var s in States) if (s.name == name) return s;
				// An unknown name gets a new state with a blank clip of that name, unlike Unity,
				// which gives null for a state that was never added.
				return AddState((object)m_clip != null && m_clip.name == name ? m_clip : new AnimationClip { name = name }, name);
			}
		}

		AnimationState AddState(AnimationClip c, string name)
		{
			var s = new AnimationState(this, c, name);
			States.Add(s);
			return s;
		}

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			AddState(clip, newName);
		}
		/// <summary>
		/// The frame range is ignored and the whole clip is added under the new name, whereas Unity
		/// would cut a clip from firstFrame to lastFrame.
		/// </summary>
		public void AddClip(AnimationClip clip, string newName, int firstFrame, int lastFrame) { AddClip(clip, newName); }
		public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }
		public void RemoveClip(AnimationClip clip) { States.RemoveAll(s => s.clip == clip); }
		public int GetClipCount() { return States.Count; }
		public AnimationClip GetClip(string name) { foreach (var s in States) if (s.name == name) return s.clip; return null; }

		public bool IsPlaying(string name) { foreach (var s in States) if (s.name == name && s.m_enabled) return true; return false; }

		public bool Play() { return Play(PlayMode.StopSameLayer); }
		public bool Play(PlayMode mode) { return Play(DefaultStateName(), mode); }
		public bool Play(string animation) { return Play(animation, PlayMode.StopSameLayer); }
		// Already playing: the others stop but it is not rewound (as Unity does).
		public bool Play(string animation, PlayMode mode)
		{
			var st = this[animation];
			if (st == null) return false;
			m_queue.Clear();
			foreach (var s in States)
				if (s != st && (mode == PlayMode.StopAll || s.layer == st.layer)) s.Stop();
			st.enabled = true;
			st.weight = 1f;
			return true;
		}

		string DefaultStateName()
		{
			AnimationClip c = clip;
			foreach (var s in States) if (s.clip == c) return s.name;
			AddState(c, c.name);
			return c.name;
		}

		/// <summary>
		/// No fade happens here: fadeLength is ignored and the animation starts at once with full
		/// weight, while Unity ramps the weights over fadeLength.
		/// </summary>
		public void CrossFade(string animation) { Play(animation); }
		public void CrossFade(string animation, float fadeLength) { Play(animation); }
		public void CrossFade(string animation, float fadeLength, PlayMode mode) { Play(animation, mode); }

		public void Blend(string animation) { Blend(animation, 1f, 0.3f); }
		public void Blend(string animation, float targetWeight) { Blend(animation, targetWeight, 0.3f); }
		/// <summary>
		/// fadeLength is ignored, so the weight jumps to targetWeight at once instead of fading
		/// toward it as it does in Unity.
		/// </summary>
		public void Blend(string animation, float targetWeight, float fadeLength)
		{
			var st = this[animation];
			st.enabled = true;
			st.weight = targetWeight;
		}

		public AnimationState PlayQueued(string animation) { return PlayQueued(animation, QueueMode.CompleteOthers, PlayMode.StopSameLayer); }
		public AnimationState PlayQueued(string animation, QueueMode queue) { return PlayQueued(animation, queue, PlayMode.StopSameLayer); }
		// Starts at once when asked to, or when nothing is playing; otherwise when the others have finished.
		public AnimationState PlayQueued(string animation, QueueMode queue, PlayMode mode)
		{
			// The state that is returned and played is the named state itself, whereas Unity plays
			// a queued animation on a separate copy of that state.
			var st = this[animation];
			if (queue == QueueMode.PlayNow || (!isPlaying && m_queue.Count == 0))
			{
				if (queue == QueueMode.PlayNow) st.time = 0f;
				var pending = new List<KeyValuePair<string, PlayMode>>(m_queue);
				Play(animation, mode);
				m_queue.AddRange(pending);
			}
			else m_queue.Add(new KeyValuePair<string, PlayMode>(animation, mode));
			return st;
		}

		/// <summary>
		/// Queued cross-fades are plain queued plays here, and fadeLength is never used.
		/// </summary>
		public AnimationState CrossFadeQueued(string animation) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength) { return PlayQueued(animation); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue) { return PlayQueued(animation, queue); }
		public AnimationState CrossFadeQueued(string animation, float fadeLength, QueueMode queue, PlayMode mode) { return PlayQueued(animation, queue, mode); }

		public void Stop() { foreach (var s in States) s.Stop(); m_queue.Clear(); }
		public void Stop(string name)
		{
			foreach (var s in States) if (s.name == name) s.Stop();
			m_queue.RemoveAll(q => q.Key == name);
		}

		public void Rewind() { foreach (var s in States) s.time = 0f; }
		public void Rewind(string name) { foreach (var s in States) if (s.name == name) s.time = 0f; }

		// Nothing is drawn, so sampling the current pose changes nothing.
		public void Sample() { }

		public IEnumerator GetEnumerator() { return new List<AnimationState>(States).GetEnumerator(); }

		internal override void EngineUpdate(float deltaTime)
		{
			foreach (var s in States.ToArray()) if (s.m_enabled) s.Advance(deltaTime);
			if (m_queue.Count > 0 && !isPlaying)
			{
				var next = m_queue[0];
				m_queue.RemoveAt(0);
				var pending = new List<KeyValuePair<string, PlayMode>>(m_queue);
				this[next.Key].time = 0f;
				Play(next.Key, next.Value);
				m_queue.AddRange(pending);
			}
		}
	}
}
