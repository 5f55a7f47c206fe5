/*
 * Marks props inside a tutorial root with an arrow once their PropType is targeted. Targeted types
 * live in a static list shared by all instances. setTargeting adds a type once and re-raises the
 * event for every listed type, so props already present react. Awake replays the list, so props
 * spawned later react too. Fire extinguishers stay invulnerable until targeted.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PropTutorialTargetable : MonoBehaviour
{
	public static event System.Action<PropType> targetSelectedEvent;
	
	private static List<PropType> targetedTypes;

	private PropType myType;
	private GameObject arrowPrefab;

	public PropTutorialTargetable() {}

	public static void clearTargets()
	{
		targetedTypes = new List<PropType>();
	}

	public static void setTargeting(PropType _type)
	{
		if(targetedTypes == null)
			targetedTypes = new List<PropType>() { _type };
		else if(targetedTypes.Contains(_type))
			return;
		else
			targetedTypes.Add(_type);

		if(targetSelectedEvent != null)
		{
			for(int i = targetedTypes.Count - 1; i > -1; i --)
				targetSelectedEvent(targetedTypes[i]);
		}
	}

	private void Awake()
	{
		if(arrowPrefab == null)
			arrowPrefab = (GameObject)Resources.Load("TutorialArrow/TutorialArrow");

		if(targetedTypes == null)
			clearTargets();
		
		// Requires a PropTypeComponent on the same object.
		PropTypeComponent tComp = gameObject.GetComponent<PropTypeComponent>();
		myType = tComp.myType;
		
		// Removing first keeps a single subscription if Awake runs again. The subscription is made
		// before the tutorial check, and OnDestroy removes it when this component is destroyed.
		targetSelectedEvent -= checkIfTargeted;
		targetSelectedEvent += checkIfTargeted;

		if(transform.root.name.ToLower().StartsWith("tutorial") == false)
		{
			Destroy(this);
			return;
		}

		switch(myType)
		{
			case PropType.FireExtinguisher :
				PropHealth tHealth = gameObject.GetComponent<PropHealth>();
				tHealth.setInvulrable(true);
				break;
		}

		for(int i = targetedTypes.Count - 1; i > -1; i --)
			checkIfTargeted(targetedTypes[i]);
	}

	private void OnDestroy()
	{
		targetSelectedEvent -= checkIfTargeted;
	}

	private void checkIfTargeted(PropType _newTarget)
	{
		if(myType != _newTarget)
			return;

		// Unsubscribing on the first match means each prop gets at most one arrow.
		targetSelectedEvent -= checkIfTargeted;

		GameObject arrow = (GameObject)Instantiate(arrowPrefab, transform.position, arrowPrefab.transform.rotation);
		arrow.transform.parent = transform;

		switch(myType)
		{
			case PropType.DestroyableWall :
				arrow.transform.position += Vector3.up * 5;
				arrow.transform.rotation = Quaternion.Euler(new Vector3(-90, 0, 0));
				break;
			case PropType.Monitor :
				break;
			case PropType.FileCabinet :
			case PropType.Copier :
				arrow.transform.position += Vector3.up * 3;
				break;
			case PropType.FireExtinguisher :
				PropHealth tHealth = gameObject.GetComponent<PropHealth>();
				tHealth.setInvulrable(false);
				break;
		}
	}
}
