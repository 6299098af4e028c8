/// <summary>
/// Told by MenuPrefabLoader when the game pauses and resumes.
/// </summary>
public interface IPauseListener
{
	void OnPause();
	void OnUnpause();
}
