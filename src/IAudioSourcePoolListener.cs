/// <summary>
/// Receives a SoundMeterInfo when notified of a new audio source from a pool.
/// </summary>
public interface IAudioSourcePoolListener
{
	void OnNewAudioSource(SoundMeterInfo info);
}
