/*
 * Prefab loader that activates a random subset of its prefabData entries. Awake clamps the counts
 * and chooses which indices survive. loadOneByOne then loads them from the end of the list towards
 * the start, about two per frame, and forceInstantLoad or activateAllLoaded finish the job at
 * once.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class RandomizedPrefabLoader : PrefabLoader
{
	[SerializeField]
	protected int minItemCount = 1;
	[SerializeField]
	protected int maxItemCount = 1;

	protected List<int> activationList;

	public RandomizedPrefabLoader() {}

	public void setItemCounts(int minCount, int maxCount)
	{
		minItemCount = minCount;
		maxItemCount = maxCount;
	}

	public void Awake()
	{
		if(Application.isPlaying)
		{
			// Min is clamped into 0..max and max into min..length: min 5 and max 3 with 4 entries
			// gives 3 and 3.
			minItemCount = Mathf.Clamp(minItemCount, 0, maxItemCount);
			maxItemCount = Mathf.Clamp(maxItemCount, minItemCount, prefabData.Length);

			setIndexListing();
		}
	}

	private void setIndexListing()
	{
		activationList = new List<int>(prefabData.Length);
		for(int i = 0; i < prefabData.Length; i ++)
			activationList.Add(i);

		// The int overload of Random.Range excludes the upper bound, so one is added to it: with
		// min 1 and max 3 this picks 1, 2 or 3.
		int activationCount = Random.Range(minItemCount, maxItemCount + 1);
		while(activationList.Count > activationCount)
			activationList.RemoveAt(Random.Range(0, activationList.Count));

		// One past the last entry means nothing is loaded yet.
		lastLoadedIndex = activationList.Count;
	}

	public override void activateAllLoaded()
	{
		for(int i = activationList.Count - 1; i > -1; i --)
			prefabData[activationList[i]].activate();
		Destroy(this);
	}

	public override void startDelayedLoading()
	{
		gameObject.SetActive(true);
		StartCoroutine(loadOneByOne());
	}

	public override void forceInstantLoad()
	{
		StopAllCoroutines();

		if(lastLoadedIndex >= activationList.Count)
			lastLoadedIndex = activationList.Count - 1;
		// Entries above lastLoadedIndex were loaded by the coroutine. Together the two loops
		// activate every listed entry exactly once, and an empty list runs neither.
		for(int i = activationList.Count - 1; i > lastLoadedIndex; i --)
			prefabData[activationList[i]].activate();
		
		for(int i = lastLoadedIndex; i > - 1; i --)
		{
			prefabData[activationList[i]].activate();
			lastLoadedIndex = i;
		}

		dispatchComplete();
	}

	protected override IEnumerator loadOneByOne()
	{
		int lastIndex = activationList.Count - 1;

		if(lastIndex > -1)
		{
			prefabData[activationList[lastIndex]].load();
			lastLoadedIndex = lastIndex;

			for(int i = lastIndex - 1; i > - 1 ; i --)
			{
				if(i % 2 == 0)
					yield return null;

				prefabData[activationList[i]].load();
				lastLoadedIndex = i;
			}
		}

		dispatchComplete();
	}
}
