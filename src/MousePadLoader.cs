/*
 * Supplies or places the high-quality mouse mat prop on devices whose tier is above Low. The
 * prefab is loaded once into a static field shared by activate and getPrefab. activate aligns a
 * new instance with this object, lifts it to this object's parent, and restores its layers. On the
 * low tier the field stays null, and activate destroys this object.
 */
using UnityEngine;

public class MousePadLoader : PrefabReplacer
{
	private static GameObject myPrefab;
	private static bool checkOnce = true;
	
	public void activate()
	{
		if(checkOnce) {
			checkOnce = false;
		
			if (TheDevice.performanceTier > DevicePerformanceTier.Low) {
				myPrefab = Resources.Load("OfficeProps/ob_mousemat_highquality", typeof(GameObject)) as GameObject;
			}
		}
		
		if (myPrefab == null) {
			Destroy(gameObject);//used for load smallest possible pool size
			return;
		}
		
		Transform myParentTransform = transform;
		GameObject instance = Instantiate(myPrefab) as GameObject;
		Transform meshTransform = instance.transform;
		// Parenting followed by zeroed local values aligns the instance; the later reparenting
		// keeps that world pose.
		meshTransform.parent = myParentTransform;
		meshTransform.localPosition = Vector3.zero;
		meshTransform.localRotation = Quaternion.identity;
		meshTransform.localScale = Vector3.one;
		
		meshTransform.parent = myParentTransform.parent; //!! this component loses its parent -> parentted onto environment properties

		// Puts the instance's transforms back on their recorded layer, moving them off layer 31.
		instance.GetComponent<PropLayeringObject>().activate();
	}
		
	public override GameObject getPrefab ()
	{
		if(checkOnce) {
			checkOnce = false;
		
			if (TheDevice.performanceTier > DevicePerformanceTier.Low) {
				myPrefab = Resources.Load("OfficeProps/ob_mousemat_highquality", typeof(GameObject)) as GameObject;
			}
		}
		
		return myPrefab;
	}
}
