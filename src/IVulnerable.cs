/// <summary>
/// Death entry points; one overload adds a force flag, and both return a bool.
/// </summary>
public interface IVulnerable
{
	bool Die(CauseOfDeath cod, bool force);

	bool Die(CauseOfDeath cod);
}
