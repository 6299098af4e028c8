// Stand-in for Unity's Shuriken ParticleSystem and legacy ParticleAnimator (UnityEngine): the emission clock
// and particle lifetimes for real (a count of live particles), nothing is drawn.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class ParticleAnimator : Component { }

	public sealed class ParticleSystem : Component
	{
		public bool enableEmission = true, loop = true, playOnAwake = true;
		public float emissionRate = 10f, startSize = 1f, startSpeed = 5f, startLifetime = 5f, startDelay, startRotation;
		public float duration = 5f, playbackSpeed = 1f, gravityModifier;
		public Color startColor = Color.white;
		public int maxParticles = 1000;
		public float time;
		bool m_playing, m_paused;
		float m_toEmit;
		List<float> m_lives = new List<float>();

		public bool isPlaying { get { return m_playing && !m_paused; } }
		public bool isPaused { get { return m_paused; } }
		public bool isStopped { get { return !m_playing && !m_paused && m_lives.Count == 0; } }
		public int particleCount { get { return m_lives.Count; } }

		IEnumerable<ParticleSystem> Systems(bool withChildren)
		{
			if (!withChildren) return new[] { this };
			return GetComponentsInChildren<ParticleSystem>(true);
		}

		public void Play() { Play(true); }
		public void Play(bool withChildren)
		{
			foreach (var p in Systems(withChildren))
			{
				if (!p.m_playing) { p.time = 0f; p.m_toEmit = 0f; }
				p.m_playing = true; p.m_paused = false;
			}
		}
		public void Stop() { Stop(true); }
		public void Stop(bool withChildren) { foreach (var p in Systems(withChildren)) p.m_playing = p.m_paused = false; }
		public void Pause() { Pause(true); }
		public void Pause(bool withChildren) { foreach (var p in Systems(withChildren)) if (p.m_playing) p.m_paused = true; }
		public void Clear() { Clear(true); }
		public void Clear(bool withChildren) { foreach (var p in Systems(withChildren)) p.m_lives = new List<float>(); }
		public bool IsAlive() { return IsAlive(true); }
		public bool IsAlive(bool withChildren)
		{
			foreach (var p in Systems(withChildren)) if (p.m_playing || p.m_lives.Count > 0) return true;
			return false;
		}
		public void Emit(int count)
		{
			var lives = new List<float>(m_lives);
			for (int i = 0; i < count && lives.Count < maxParticles; i++) lives.Add(startLifetime);
			m_lives = lives;
		}
		public void Simulate(float t) { Simulate(t, true); }
		public void Simulate(float t, bool withChildren)
		{
			// This steps on from the current state without restarting, unlike Unity's Simulate,
			// whose restart argument defaults to true.
			foreach (var p in Systems(withChildren)) { p.m_playing = true; p.Step(t); p.m_paused = true; }
		}

		/// <summary>
		/// Only particle lifetimes and the emission count are simulated, and startDelay is never
		/// waited out here, while Unity holds back emission for that delay after Play.
		/// </summary>
		void Step(float dt)
		{
			var lives = new List<float>();
			foreach (var l in m_lives) if (l - dt > 0f) lives.Add(l - dt);
			m_lives = lives;
			if (!m_playing) return;
			float before = time;
			time += dt;
			if (loop && duration > 0f) time = Mathf.Repeat(time, duration);
			float emitting = loop ? dt : Math.Max(0f, Math.Min(time, duration) - before);
			if (enableEmission) m_toEmit += emissionRate * emitting;
			int n = (int)m_toEmit;
			m_toEmit -= n;
			if (n > 0) Emit(n);
			if (!loop && time >= duration) { time = duration; if (m_lives.Count == 0) m_playing = false; }
		}

		internal override void EngineUpdate(float deltaTime)
		{
			if (m_paused) return;
			Step(deltaTime * playbackSpeed);
		}
	}
}
