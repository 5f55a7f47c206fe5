/*
 * Holds effect prefabs loaded from Resources, keyed by name, and spawns copies of them. On the low
 * tier, spawning can be throttled by a live-effect count and a minimum interval between spawns.
 * Awake fills the dictionary from Effects, swaps in EffectsLow versions on the low tier, and
 * builds one shared smoke object and one explosion object that CreateSmoke and CreateExplosion
 * only move and emit from. Each throttled spawn gets an EffectLimiter, which keeps effectCount in
 * step with live copies.
 */
using UnityEngine;
using System.Collections.Generic;

public class EffectLibrary : MonoSingleton<EffectLibrary>
{	
	public static int effectCount = 0;
	/// <summary>
	/// Zero turns the count limit off. Awake sets it to 10 on the low tier.
	/// </summary>
	public static int maxCount = 0; //number of effects allowed
	public Dictionary<string, Object> effects; //these are the effect prefabs on this device
	/// <summary>
	/// Zero turns time throttling off. Awake sets it to 0.1 seconds on the low tier.
	/// </summary>
	private static float minTime = 0; //min time between effects for slow devices
	private static float previousTime; //when was the last one spawned?

	private static Transform smokeObject;
	private static ParticleEmitter smokeEmitter;
	
	private static Transform explosionTransform;
	private static ParticleEmitter[] explosionEmitter;
	
	public void Awake()
	{
		//smoke
		if (smokeObject == null) {
			// The smoke and explosion objects are static and built only once, so later instances
			// reuse them.
			GameObject g = Resources.Load("Effects2/Smoke2") as GameObject;
			GameObject instance = Instantiate (g) as GameObject;
			smokeObject = instance.transform;
			smokeEmitter = instance.GetComponentInChildren<ParticleEmitter>();
		}
		
		//explo
		if (explosionTransform == null) {
			GameObject g = Resources.Load("Effects2/ExplosionLarge") as GameObject;
			GameObject instance = Instantiate (g) as GameObject;
			explosionTransform = instance.transform;
			explosionEmitter = instance.GetComponentsInChildren<ParticleEmitter>();
		}
		
		effects = new Dictionary<string, Object>();
		Object[] objects = Resources.LoadAll("Effects", typeof(GameObject));
		
		foreach (Object o in objects) {
			// Keys are asset names. Two prefabs with the same name under Effects would make Add
			// throw.
			effects.Add(o.name, o);
		}
		
		if (TheDevice.performanceTier == DevicePerformanceTier.Low) {
			replaceWithLowItems();
			maxCount = 10;
			minTime = 0.1f;
		}
		
		CollectableBonusTime.InitPlane();
		CustomFileCabinetBreakEffect.InitCoinShuffle();
	}
	
	public static GameObject getObject(string _name, Vector3 _position, Quaternion _rotation, bool overrideLimits = false)
	{
		if (!overrideLimits) {
			// A throttled call returns null when limited, so callers must check the result.
			if (isLimited()) return null;
		}
			
		Object o;
		EffectLibrary.Instance.effects.TryGetValue(_name, out o);
		
		GameObject go = Instantiate(o, _position, _rotation) as GameObject;
		if (!overrideLimits) {
			go.AddComponent<EffectLimiter>();
		}
		
		// Every spawn, throttled or not, resets the clock that isLimitedBytime reads.
		previousTime = Time.time;
		
		return go;
	}
	
	public static GameObject getObject(string _name, Vector3 _position, bool overrideLimits = false)
	{
		if (!overrideLimits) {
			if (isLimited()) return null;
		}
		
		Object o;
		EffectLibrary.Instance.effects.TryGetValue(_name, out o);

		// Unlike the other overload, this one takes the rotation from the prefab itself.
		GameObject copythis = o as GameObject;

		GameObject go = Instantiate(o, _position, copythis.transform.rotation) as GameObject;
		
		if (!overrideLimits) {
			go.AddComponent<EffectLimiter>();
		}
		
		previousTime = Time.time;
		
		return go;
	}
	
	private void replaceWithLowItems()
	{
		//this replaces all the items with their lower quality counterparts
		Object[] objects = Resources.LoadAll("EffectsLow", typeof(GameObject));
		
		foreach (Object o in objects) {
			// Only names already present are replaced, so a low-quality asset with no regular
			// counterpart is ignored.
			if (effects.ContainsKey(o.name)) {
				effects.Remove(o.name);
				effects.Add(o.name, o);
			}
		}

		// Lets Unity unload the regular prefabs that the dictionary no longer references.
		Resources.UnloadUnusedAssets();
	}
	
	public static void CreateSmoke(Vector3 position)
	{
		smokeObject.position = position;
		smokeEmitter.Emit();
	}
	
	public static void CreateExplosion(Vector3 position)
	{
		explosionTransform.position = position;
		
		for(int i = 0; i < explosionEmitter.Length; i++) {
			explosionEmitter[i].Emit();
		}
	}
	
	private static bool isLimited()
	{
		if(isLimitedBytime()) return true;
		
		if (maxCount > 0) {
			// A request is refused only when the count exceeds the limit. With maxCount 10,
			// refusals start once 11 throttled effects are alive, so up to 11 can exist at once.
			if (effectCount > maxCount) {
				return true;
			}
		}
		
		return false;
	}
	
	private static bool isLimitedBytime()
	{
		if (minTime == 0) return false;
		// With minTime 0.1 and a spawn at 5.00 seconds, requests are refused until Time.time
		// passes 5.10.
		if(Time.time > minTime + previousTime) {
			return false;	
		}
		return true;
	}
}
