/*
 * Static facade that forwards worker update requests and request-buffer capacity changes to a
 * single ThreadEngineObject component, created on a new GameObject during type initialization.
 */
using System;
using UnityEngine;

public class ThreadEngine
{
	[NonSerialized]
	private readonly static ThreadEngineObject instance = getInstance();
	
	/// <summary>
	/// Reassigning j through ref never reaches the caller's variable.
	/// </summary>
	public static void RequestUpdate(IThreadWorker j) { instance.RequestUpdate(ref j); }
	public static void IncreaseRequestBuffer(int deltaCapacity) { instance.IncreaseRequestBuffer(deltaCapacity); }
	public static void DecreaseRequestBuffer(int deltaCapacity) { instance.DecreaseRequestBuffer(deltaCapacity); }
	
	private static ThreadEngineObject getInstance() {
		GameObject o = new GameObject("[ThreadEngine]", typeof(ThreadEngineObject));
		return o.GetComponent<ThreadEngineObject>();
	}
}
