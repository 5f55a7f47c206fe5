/*
 * Chooses the window prefab by device tier and platform on the first call only, caching it in
 * static fields so every later call and every instance gets the same result.
 */
using UnityEngine;

public class WindowLoader : PrefabReplacer
{
	private static bool checkOnce = true;

	private static GameObject myPrefab;

	public WindowLoader() {}

	public override GameObject getPrefab()
	{
		if(checkOnce)
		{
			checkOnce = false;
			if(TheDevice.performanceTier > DevicePerformanceTier.Low)
			{
				if(Application.platform == RuntimePlatform.Android)
					myPrefab = (GameObject)Resources.Load("OfficeProps/ob_window_high_android", typeof(GameObject));
				else
					myPrefab = (GameObject)Resources.Load("OfficeProps/ob_window_highquality", typeof(GameObject));
			}
			else
			{
				myPrefab = (GameObject)Resources.Load("OfficeProps/ob_window_lowquality", typeof(GameObject));
			}
		}

		// If the load returned null, null stays cached for all later calls.
		return(myPrefab);
	}
}
