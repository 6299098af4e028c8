/// <summary>
/// A job that ThreadEngine runs off the main thread: ThreadUpdate on a worker thread, then
/// ThreadDone back on the main thread.
/// </summary>
public interface IThreadWorker
{
	void ThreadUpdate();

	void ThreadDone();
}
