/// <summary>
/// Receives player input: charge and suit-charge presses and releases with their polarity, plus
/// suit, suit cancel and blink.
/// </summary>
public interface IPlayerInputResponder
{
	void OnChargeButtonDown(Charge c);

	void OnChargeButtonUp(Charge c);

	void OnSuitChargeButtonDown(Charge c);

	void OnSuitChargeButtonUp(Charge c);

	void OnSuitButton();

	void OnSuitCancel();

	void OnBlinkButton();
}
