/// <summary>
/// Animation and sound callbacks: ledge landing, attack, launch, give-up and
/// extraordinary-animation endings, and footsteps.
/// </summary>
public interface IPredator
{
	void ledgeLand(Ledge l);

	void endAttack();

	void endLaunch();

	void endExtraordinaryAnimation();

	void giveUpSound();

	void endGiveUp();

	void footstepSound();
}
