/*
 * Loads an array of PrefabTransform entries from last to first, spread over frames, then raises
 * loadingComplete with itself. lastLoadedIndex holds the lowest index loaded so far; it starts at
 * the array length, which means none. forceInstantLoad activates every entry at once, and
 * activateAllLoaded activates every entry and removes this component.
 */
using UnityEngine;
using System.Collections;

public class PrefabLoader : MonoBehaviour {
	
	public event System.Action<PrefabLoader> loadingComplete;
	
	[SerializeField]
	protected PrefabTransform[] prefabData;
	
	protected int lastLoadedIndex;
	
	protected string status;
	
	public void setPrefabTransformArray(PrefabTransform[] _dataArray)
	{
		prefabData = _dataArray;
	
	}
	
	public void Awake()
	{
		lastLoadedIndex = prefabData.Length;
	}
	
	public virtual void activateAllLoaded()
	{
		for (int i = prefabData.Length-1; i > -1; i--) {
			prefabData[i].activate();
		}
		
		Destroy(this); //destroy this object!=destroy the game object and children
	}
	
	public virtual void startDelayedLoading()
	{
		gameObject.active = true;
		StartCoroutine(loadOneByOne());
	}
	
	public virtual void forceInstantLoad()
	{
		StopAllCoroutines();
		
		// If nothing has loaded yet, the index equals the length, so it is clamped to the last
		// entry to keep both loops in range. An empty array gives -1, and both loops are skipped.
		if (lastLoadedIndex >= prefabData.Length) {
			lastLoadedIndex = prefabData.Length - 1;
		}
		
		for (int i = prefabData.Length-1; i > lastLoadedIndex; i--) {
			prefabData[i].activate();
		}
		
		for (int i = lastLoadedIndex; i > -1; i--) {
			prefabData[i].activate();
			lastLoadedIndex = i;
		}
		
		if (loadingComplete != null) {
			loadingComplete(this);
		}
	}
	
	protected void dispatchComplete()
	{
		if (loadingComplete != null) {
			loadingComplete(this);
		}
	}
	
	protected virtual IEnumerator loadOneByOne()
	{
		int lastIndex = prefabData.Length - 1;
		
		if (lastIndex > -1) {
			prefabData [lastIndex].load(false);
			lastLoadedIndex = lastIndex;
			for (int i = lastIndex - 1; i > -1; i--) {
				// The last entry loads without a wait. For five entries, frames break before
				// indices 2 and 0.
				if (i % 2 == 0) yield return null; //every second frame draw assets
				
				prefabData [i].load(false);
				lastLoadedIndex = i;
			}
		}
		
		// An empty array reaches this point in the first frame, without loading anything.
		if (loadingComplete != null) {
			loadingComplete(this);
		}
	}
}
