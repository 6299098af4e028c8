/// <summary>
/// Contact callbacks for ceiling, front and ground hits, plus loss of ground contact.
/// </summary>
public interface IContactAware
{
	void OnCeilingContact();

	void OnFrontContact();

	void OnGroundContact();

	void OnGroundContactLost();
}
