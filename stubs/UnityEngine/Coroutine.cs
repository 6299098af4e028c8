// Stand-in for Unity's coroutine and yield types: YieldInstruction, WaitForSeconds, WaitForFixedUpdate,
// WaitForEndOfFrame, Coroutine (stepped by the engine loop), AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_done;
		internal int m_frame;
		internal string m_level;
		internal bool m_additive;
		public bool isDone { get { return m_done; } }
		public float progress { get; internal set; }
		/// <summary>
		/// Stored only: the engine's load loop never reads it, whereas Unity uses it to order
		/// pending async operations.
		/// </summary>
		public int priority { get; set; }
		public bool allowSceneActivation { get; set; } = true;
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal enum Mode { Frame, Seconds, Fixed, EndOfFrame, Child, Async }
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done, running;
		internal Mode mode;
		internal int frame;
		internal float until;
		internal Coroutine child;
		internal AsyncOperation op;
		readonly List<Coroutine> waiters = new List<Coroutine>();

		internal bool Ready()
		{
			if (owner.m_destroyed) return false;
			switch (mode)
			{
				case Mode.Frame: return Time.frameCount > frame;
				case Mode.Seconds: return Time.frameCount > frame && Time.time >= until;
				case Mode.Async: return op.isDone;
				default: return false;
			}
		}

		internal void Step()
		{
			if (done || owner.m_destroyed) { Finish(false); return; }
			bool more;
			running = true;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(e); more = false; }
			finally { running = false; }
			if (done) return;
			if (!more) { Finish(true); return; }
			object y = routine.Current;
			frame = Time.frameCount;
			mode = Mode.Frame;
			if (y is WaitForSeconds) { mode = Mode.Seconds; until = Time.time + ((WaitForSeconds)y).m_Seconds; }
			else if (y is WaitForFixedUpdate) mode = Mode.Fixed;
			else if (y is WaitForEndOfFrame) mode = Mode.EndOfFrame;
			else if (y is AsyncOperation) { mode = Mode.Async; op = (AsyncOperation)y; }
			else if (y is IEnumerator) Wait(Engine.StartCoroutine(owner, (IEnumerator)y, null));
			else if (y is Coroutine) Wait((Coroutine)y);
		}

		void Wait(Coroutine c)
		{
			if (c == null || c.done) return;
			mode = Mode.Child;
			child = c;
			c.waiters.Add(this);
		}

		void Finish(bool resumeWaiters)
		{
			done = true;
			Engine.coroutines.Remove(this);
			if (!resumeWaiters) return;
			foreach (var w in waiters) if (!w.done && w.child == this) w.Step();
		}
	}
}
