/// <summary>
/// Callbacks for an animation area: start, forward and backward stepping, end, and backward end.
/// </summary>
public interface IAnimationAreaListener
{
	void StartAnimation();

	void ForwardAnimation();

	void BackwardAnimation();

	void EndAnimation();

	void EndBackwardAnimation();
}
