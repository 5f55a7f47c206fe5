using UnityEngine;

/// <summary>
/// Attaches an instance of the Effects/DoorEffect resource at this object's origin each time
/// enoughRageMeter is called.
/// </summary>
public class TempDoorEffect : MonoBehaviour
{
	string myEffectPrefab = "Effects/DoorEffect";
	
	public void enoughRageMeter()
	{
		GameObject _effectObj = Instantiate(Resources.Load(myEffectPrefab)) as GameObject;
		_effectObj.transform.parent = transform;
		_effectObj.transform.localPosition = Vector3.zero;
	}
}
