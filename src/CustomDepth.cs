/// <summary>
/// Contract for objects that report their own depth as a float through Depth().
/// </summary>
public interface CustomDepth
{
	float Depth();
}
