/// <summary>
/// Single callback, OnProtected, for objects that the staff protects.
/// </summary>
public interface IStaffProtected
{
	void OnProtected();
}
