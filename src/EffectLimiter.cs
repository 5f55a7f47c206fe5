/*
 * Tracks how many throttled effects are alive by raising EffectLibrary.effectCount on Awake and
 * lowering it on destroy.
 */
using UnityEngine;

public class EffectLimiter : MonoBehaviour {
	
	private void Awake()
	{
		EffectLibrary.effectCount ++;
	}
	
	private void OnDestroy()
	{
		EffectLibrary.effectCount --;
	}
}
