/// <summary>
/// Modes for choosing which audio sub-items play: sequential, random or simultaneous.
/// </summary>
public enum AudioPickSubItemMode
{
	Disabled,
	Random,
	RandomNotSameTwice,
	Sequence,
	SequenceWithRandomStart,
	AllSimultaneously,
	TwoSimultaneously
}
