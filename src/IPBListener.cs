/// <summary>
/// Single callback, OnPushButton, for listeners that react when a push button fires.
/// </summary>
public interface IPBListener
{
	void OnPushButton();
}
