/// <summary>
/// Whether an audio sub-item refers to a clip or another item.
/// </summary>
public enum AudioSubItemType
{
	Clip,
	Item
}
