/*
 * Supplies or places the high-quality mouse prop on devices whose tier is above Low. The prefab is
 * loaded once into a static field shared by activate and getPrefab, whichever runs first. On the
 * low tier the field stays null, so getPrefab returns null and activate destroys its own object.
 */
using UnityEngine;

public class MouseLoader : PrefabReplacer {
	
	private static GameObject myPrefab;
	private static bool checkOnce = true;
	
	public void activate()
	{
		if(checkOnce) {
			checkOnce = false;
		
			if (TheDevice.performanceTier > DevicePerformanceTier.Low) {
				myPrefab = Resources.Load("OfficeProps/ob_mouse_highquality", typeof(GameObject)) as GameObject;
			}
		}
		
		if (myPrefab == null){
			Destroy(gameObject);//used for load smallest possible pool size
			return;
		}
		
		Transform myParentTransform = transform;

		GameObject instance = Instantiate(myPrefab) as GameObject;
		Transform meshTransform = instance.transform;
		// Parenting the instance and then resetting its local values copies this object's
		// position, rotation and scale onto it.
		meshTransform.parent = myParentTransform;
		meshTransform.localPosition = Vector3.zero;
		meshTransform.localRotation = Quaternion.identity;
		meshTransform.localScale = Vector3.one;
		
		// Unity keeps the world pose when the parent changes, so the instance stays in place as a
		// sibling of this object.
		meshTransform.parent = myParentTransform.parent;//pull it one step back onto the parent transform

		instance.GetComponent<PropLayeringObject>().activate();
	}
	
	public override GameObject getPrefab ()
	{
		if(checkOnce) {
			checkOnce = false;
		
			if (TheDevice.performanceTier > DevicePerformanceTier.Low) {
				myPrefab = Resources.Load("OfficeProps/ob_mouse_highquality", typeof(GameObject)) as GameObject;
			}
		}
		
		return myPrefab;
	}
}
