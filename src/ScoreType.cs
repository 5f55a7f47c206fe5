/// <summary>
/// Score event categories; Normal is zero, the default value.
/// </summary>
public enum ScoreType
{
	Normal,
	MegaChain,
	MegaCombo,
	EpicChain,
	EpicCombo
}
