/// <summary>
/// Kinds of buzz; None is zero, the default for unset fields.
/// </summary>
public enum BuzzType
{
	None,
	Nrg,
	Xpl,
	Lck
}
