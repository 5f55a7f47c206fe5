using UnityEngine;

/// <summary>
/// Raises Destroyed once "propDestroyed" messages have accounted for every child that was present
/// at Awake.
/// </summary>
public class CubicleScript : MonoBehaviour
{
	public int propCount;
	
	public delegate void DestroyedDispatcher(CubicleScript _cubicle);
	public event DestroyedDispatcher Destroyed;

	void Awake()
	{
		propCount = transform.childCount;
	}

	/// <summary>
	/// Reached by the "propDestroyed" message that PropHealth sends upwards when a child prop dies.
	/// </summary>
	void propDestroyed()
	{
		propCount--;
		if (propCount <= 0)
		{
			if(Destroyed != null)
			{
				Destroyed(this);
			}
		}
	}
}
