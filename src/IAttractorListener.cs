/// <summary>
/// Notified of charge changes with old and new values, charge resets, and chargeable toggles.
/// </summary>
public interface IAttractorListener
{
	void OnChargeChange(Charge old_c, Charge new_c);

	void OnChargeReset(Charge c);

	void OnChargeableChange(bool chargeable);
}
