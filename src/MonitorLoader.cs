/*
 * Supplies a monitor prefab for a prop slot. The on and off variants are loaded once into shared
 * static fields. The on version is returned when Random.Range(0, 4) gives 0 or 1, which is half of
 * its four outcomes.
 */
using UnityEngine;

public class MonitorLoader : PrefabReplacer
{
	private static GameObject monitorOnPrefab;
	private static GameObject monitorOffPrefab;
	private static bool checkOnce = true;
	
	public override GameObject getPrefab()
	{
		if(checkOnce) {
			checkOnce = false;
			
			monitorOnPrefab = Resources.Load("OfficeProps/ob_monitor_on", typeof(GameObject)) as GameObject;
			monitorOffPrefab = Resources.Load("OfficeProps/ob_monitor_off", typeof(GameObject)) as GameObject;
		}
		
		if (Random.Range(0, 4) <= 1) {
			return monitorOnPrefab;
		}
		
		return monitorOffPrefab;
	}
}
