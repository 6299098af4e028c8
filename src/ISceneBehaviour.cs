/// <summary>
/// Scene lifecycle hooks for initialization, for entering and for exiting a scene.
/// </summary>
public interface ISceneBehaviour
{
	void OnSceneInit();

	void OnSceneEnter();

	void OnSceneExit();
}
