/// <summary>
/// Takes navigation hints and answers the caller whether the listener is currently grounded.
/// </summary>
public interface IMonsterNavigatorListener
{
	void OnNewHint(MonsterNavigationHint hint);

	bool Grounded();
}
