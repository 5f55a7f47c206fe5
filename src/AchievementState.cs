/// <summary>
/// Progress states an achievement can be in, including locked.
/// </summary>
public enum AchievementState
{
	Available,
	CompletedLocal,
	CompletedRemoteReported,
	Locked
}
