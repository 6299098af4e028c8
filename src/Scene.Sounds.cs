using System.Collections.Generic;

public partial class Scene
{
    /// <summary>
    /// The names of the sound groups this scene loads, skipping unnamed entries.
    /// </summary>
    public IEnumerator<string> GetSoundGroupNames()
    {
        foreach (SoundGroupField soundGroup in soundGroupsToLoadAsync)
            if (!string.IsNullOrEmpty(soundGroup.name))
                yield return soundGroup.name;
    }
}
