/// <summary>
/// Toggles the rainy state separately for graphics and for audio.
/// </summary>
public interface IRainAware
{
	void SetRainyGraphical(bool rainy);

	void SetRainyAudible(bool rainy);
}
