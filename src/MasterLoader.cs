/*
 * Runs a list of PrefabLoaders one at a time, from the last array entry to the first. Each loader
 * starts only when the previous one reports loadingComplete, and masterLoaderComplete is raised
 * once the index drops below zero. currentLoaderIndex is the only progress state: every loader
 * above it has finished. activateNow then switches on the extra objects and the loaders' props
 * over several frames, or, if loading is unfinished, forceInstantLoad does it all at once. Both
 * paths end by removing this component.
 */
using UnityEngine;
using System.Collections;

public class MasterLoader : MonoBehaviour {
	
	public event System.Action masterLoaderComplete;
	
	[SerializeField]
	private PrefabLoader[] loaders;
	
	[SerializeField]
	private GameObject[] nonPropObjectsToActivate;
	
	private int currentLoaderIndex;
	
	public void setAdditionalActivations(GameObject[] _nonPropObjectsToActivate)
	{
		nonPropObjectsToActivate = _nonPropObjectsToActivate;
	}
	
	public void setLoaders(PrefabLoader[] _loaderArray)
	{
		loaders = _loaderArray;
	}
	
	public void Awake()
	{
		// Loading begins at the last loader. An index of -1 means every loader is done.
		currentLoaderIndex = loaders.Length - 1;
	}
	
	public void activateNow()
	{
		if (isCompletelyLoaded()) { //if all loadings have completed
			StartCoroutine(activateAllLoaded());
		} else {
			forceInstantLoad();
		}
	}
	
	public bool isCompletelyLoaded()
	{
		return currentLoaderIndex == -1;
	}
	
	private IEnumerator activateAllLoaded()
	{
		for (int i = nonPropObjectsToActivate.Length - 1; i > -1; i--) {
			nonPropObjectsToActivate[i].active = true;
		}
		
		for (int i = loaders.Length - 1; i > -1; i--) {
			//generate a frame throttling every 3 random asset tos oiptimise performance on android
			if (i % 3 == 0) yield return null;
			loaders[i].activateAllLoaded();
		}
	
		destroySelf();
	}
	
	public void startLoading()
	{
		loadNextAndWaitForCompletion();
	}
	
	private void loadNextAndWaitForCompletion()
	{
		// With no loaders, the index is marked done and the component removes itself without
		// raising masterLoaderComplete.
		if (loaders.Length < 1) {
			currentLoaderIndex = -1;
			Debug.LogWarning("Empty MasterLoader, no PrefabLoaders.");
			destroySelf();
			return;
		}
		
		PrefabLoader loader = loaders[currentLoaderIndex];
		// Removing the handler before adding it keeps exactly one subscription, even if this
		// loader was hooked before.
		loader.loadingComplete -= singleLoaderComplete;
		loader.loadingComplete += singleLoaderComplete;
		loader.startDelayedLoading();
	}
	
	private void singleLoaderComplete(PrefabLoader _completedLoader)
	{
		// Detaching means a later completion event from this same loader cannot lower the index a
		// second time.
		_completedLoader.loadingComplete -= singleLoaderComplete;
		
		currentLoaderIndex --;
		
		if (currentLoaderIndex < 0) {
			if (masterLoaderComplete != null) {
				masterLoaderComplete();
			}
		} else {
			loadNextAndWaitForCompletion();
		}
	}
	
	public void forceInstantLoad()
	{
		StopAllCoroutines();
		
		//activate all nonprop objects instantly
		for (int i = nonPropObjectsToActivate.Length - 1; i > -1; i--) {
			nonPropObjectsToActivate[i].active = true;
		}
		
		//activate all already loaded props
		PrefabLoader l;
		// Loaders above currentLoaderIndex have finished loading and only need activating.
		for (int i = loaders.Length - 1; i > currentLoaderIndex; i--) {
			l = loaders[i];
			l.activateAllLoaded();
		}
		
		//activate all remaining props instantly
		for (int i = currentLoaderIndex; i > -1; i--) {
			l = loaders[i];
			// Detaching first stops the forced completion event from re-entering
			// singleLoaderComplete and starting another loader.
			l.loadingComplete -= singleLoaderComplete;
			l.forceInstantLoad();
			currentLoaderIndex = i - 1;
		}
		
		destroySelf();
		
	}
	
	private void destroySelf() 
	{
		StopAllCoroutines();
		Destroy(this); //destroy this object!=destroy the game object and children
	}
}
