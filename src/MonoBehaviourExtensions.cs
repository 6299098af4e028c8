/*
 * Coroutine helpers for MonoBehaviours: a real-time wait that ignores Time.timeScale, a
 * cancellable coroutine whose CoroutineInfo token comes back through a ref parameter, and a job
 * that polls a worker thread once per frame.
 */
using System;
using Boo.Lang;
using System.Collections;
using System.Threading;
using UnityEngine;
using Boo.Lang.Runtime;

[Serializable]
public class CoroutineInfo
{
	public bool cancelled;
	
	public IEnumerator InternalCoroutine(IEnumerator coroutine)
	{
		while (true)
		{
			// Checking cancelled before MoveNext means the wrapped coroutine is never advanced
			// again once it is stopped.
			if (cancelled || !coroutine.MoveNext()) break;
			yield return coroutine.Current;
		}
	}
}

[System.Runtime.CompilerServices.CompilerGlobalScope()]
public sealed class MonoBehaviourExtensionsModule
{
	private MonoBehaviourExtensionsModule()
	{
	}
	
	public static Coroutine WaitForRealtime(MonoBehaviour extendee, float s) => extendee.StartCoroutine(__WaitForRealtime(extendee, s));
	
	public static IEnumerator __WaitForRealtime(MonoBehaviour extendee, float s)
	{
		float end = Time.realtimeSinceStartup + s;
		while (Time.realtimeSinceStartup < end) yield return null;
	}
	
	public static Coroutine StartCoroutineRef(MonoBehaviour extendee, IEnumerator coroutine, ref object o)
	{
		o = new CoroutineInfo();
		return extendee.StartCoroutine((o as CoroutineInfo).InternalCoroutine(coroutine));
	}
	
	public static void StopCoroutineRef(MonoBehaviour extendee, object o)
	{
		// Any other object, null included, is ignored.
		if (o is CoroutineInfo) (o as CoroutineInfo).cancelled = true;
	}
	
	/// <summary>
	/// Returns the enumerator without starting it, so the caller must run it as a coroutine to wait
	/// for the thread.
	/// </summary>
	public static IEnumerator ThreadJob(MonoBehaviour extendee, ICallable f)
	{
		ThreadStart Work = () => f.Call(new object[0]);
		Thread t = new Thread(Work);
		t.Start();
		while (t.ThreadState != System.Threading.ThreadState.Stopped) yield return null;
	}
}
