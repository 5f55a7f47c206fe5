/*
 * Records this object, its direct children and a layer, then moves them all between that layer and
 * layer 31. Awake calls readLayer only when the application is not playing. readLayer fills the
 * public fields and leaves the prop on layer 31.
 */
using UnityEngine;
using System.Collections.Generic;

public class PropLayeringObject : MonoBehaviour {
	
	public Transform[] transforms;
	public int myLayer;
	
	private void Awake()
	{
		if (Application.isPlaying == false) {
			readLayer();
		}
	}
	
	public void readLayer()
	{
		List<Transform> tList = new List<Transform>();
		tList.Add(transform);
		foreach (Transform t in transform) {
			Debug.Log("add "+t.name);
			tList.Add(t);
		}
		
		
		transforms = tList.ToArray();
		
		// An object already on layer 31 would otherwise record 31 as its own layer, so 13 is
		// stored instead.
		if (gameObject.layer != 31) {
			myLayer = gameObject.layer;
		} else {
			myLayer = 13; //DEFAULT
		}
		
		deactivate();
	}
	
	private void setLayers(int layer)
	{
		for (int i = 0; i < transforms.Length; i++) {
			transforms[i].gameObject.layer = layer;
		}
	}
	
	public void activate()
	{
		setLayers(myLayer);
	}
	
	public void deactivate()
	{
		setLayers(31);
	}
}
