/// <summary>
/// Notified through OnAnimationPlayed once a random-play animation has played.
/// </summary>
public interface IRandomPlayAnimationListener
{
	void OnAnimationPlayed();
}
