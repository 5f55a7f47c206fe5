/*
 * Serialized settings for one attack: clip and frame, damage point, damage amount, falloff type,
 * and whether movement is allowed.
 */
using System;
using UnityEngine;

[System.Serializable]
public class Attack
{
	[SerializeField]
	public int animationFrame;
	[SerializeField]
	public AnimationClip animation;
	[SerializeField]
	public DamagePoint damagePoint;
	[SerializeField]
	public int damage;
	[SerializeField]
	public FallofType damagaFallofType;
	[SerializeField]
	public bool canMove = true;

	public Attack(){}
	
}
