using System.Collections.Generic;
using System.Threading;
using UnityEngine;

/// <summary>
/// Host of ThreadEngine. Requests wait in a buffer of limited capacity (a request beyond it, or
/// a repeated one, is dropped); each frame the waiting workers run on a pool thread, and their
/// ThreadDone runs on the main thread in a frame after they finish.
/// </summary>
public class ThreadEngineObject : MonoBehaviour
{
	int requestBuffer;
	List<IThreadWorker> requests = new List<IThreadWorker>();
	List<IThreadWorker> finished = new List<IThreadWorker>();

	public void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	public void RequestUpdate(ref IThreadWorker worker)
	{
		lock (requests)
			if (requests.Count < requestBuffer && !requests.Contains(worker))
				requests.Add(worker);
	}

	public void IncreaseRequestBuffer(int deltaCapacity)
	{
		lock (requests)
			requestBuffer += deltaCapacity;
	}

	public void DecreaseRequestBuffer(int deltaCapacity)
	{
		lock (requests)
			requestBuffer = Mathf.Max(0, requestBuffer - deltaCapacity);
	}

	public void Update()
	{
		IThreadWorker[] done;
		lock (finished)
		{
			done = finished.ToArray();
			finished.Clear();
		}
		foreach (IThreadWorker w in done)
			w.ThreadDone();

		IThreadWorker[] batch;
		lock (requests)
		{
			batch = requests.ToArray();
			requests.Clear();
		}
		if (batch.Length != 0)
			ThreadPool.QueueUserWorkItem(delegate {
				foreach (IThreadWorker w in batch)
				{
					w.ThreadUpdate();
					lock (finished)
						finished.Add(w);
				}
			});
	}
}
