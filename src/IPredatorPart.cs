/// <summary>
/// Parts receive their owning IPredator through a write-only property, which they cannot read back.
/// </summary>
public interface IPredatorPart
{
	IPredator predator { set; }
}
