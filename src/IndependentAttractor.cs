/// <summary>
/// An Attractor whose scene init, enter and exit hooks do nothing.
/// </summary>
[System.Serializable]
public class IndependentAttractor : Attractor
{
	public override void OnSceneInit()
	{
	}

	public override void OnSceneEnter()
	{
	}

	public override void OnSceneExit()
	{
	}
}
