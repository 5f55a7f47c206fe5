/// <summary>
/// Challenge lifecycle states, with Invalid as the zero default.
/// </summary>
public enum GameCenterChallengeState
{
	Invalid,
	Pending,
	Completed,
	Declined
}
