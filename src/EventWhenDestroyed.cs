using System;
using UnityEngine;

public class EventWhenDestroyed : MonoBehaviour
{
	public event Action<EventWhenDestroyed> isBeingDestroyed;

	public void OnDestroy()
	{
		if(isBeingDestroyed!=null)
		{
			isBeingDestroyed(this);
		}
		//Free up memory by removing all delegates:
		isBeingDestroyed = null;
	}
}
