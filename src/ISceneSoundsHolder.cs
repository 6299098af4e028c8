/// <summary>
/// An object that plays its sounds from the SceneSounds a spawner hands it.
/// </summary>
public interface ISceneSoundsHolder
{
	void SetSceneSounds(SceneSounds ss);
}
