using System.Runtime.CompilerServices;
using UnityEngine;

/// <summary>
/// Sprite ids starting at 55; each _stroke entry equals its base plus 5, for example Bat 56 and
/// Bat_stroke 61.
/// </summary>
public enum WeaponShopSprite
{
	LightBlade = 55,
	Bat,
	GolfClub,
	Hammer,
	Katana,
	LightBlade_stroke,
	Bat_stroke,
	GolfClub_stroke,
	Hammer_stroke,
	Katana_stroke
}
