/// <summary>
/// Text effect styles; Default is zero, the value when none is set.
/// </summary>
public enum EffectTextStyle
{
	Default,
	Bounce
}
