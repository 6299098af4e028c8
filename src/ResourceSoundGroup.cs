/// <summary>
/// Marks the sound groups whose clips are loaded as resources (SoundGroupOne, SoundGroupMany, ...).
/// </summary>
public interface ResourceSoundGroup
{
}
