/*
 * Pairs a title string with the lowest rank number that earns it.
 */
using UnityEngine;

public struct PlayerTitle 
{
	public int rankRequirement;
	public string rankTitle;
	
	public PlayerTitle(string _title, int _rankRequirement)
	{
		rankTitle = _title;
		rankRequirement = _rankRequirement;
	}
}
