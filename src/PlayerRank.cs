/*
 * Value record for one rank: its number, the score needed to reach it, its coin reward and score
 * multiplier; None has every field zero.
 */
using UnityEngine;

public struct PlayerRank
{
	public int rankNumber;
	public int scoreRequirement;
	public int coinReward;
	public float scoreBonusMultiplier;
	
	public PlayerRank(int _rankNumber, int _scoreRequired, int _coinReward, float _scoreBonusMultiplier)
	{
		rankNumber = _rankNumber;
		scoreRequirement = _scoreRequired;
		coinReward  = _coinReward;
		scoreBonusMultiplier = _scoreBonusMultiplier;
	}
	
	public static readonly PlayerRank None = new PlayerRank(0, 0, 0, 0.0f);
	
	public override string ToString ()
	{
		// Prints the fields in constructor order, comma separated.
		return string.Format ("{0}, {1}, {2}, {3}", rankNumber, scoreRequirement, coinReward, scoreBonusMultiplier);
	}
}
