/*
 * Randomized prefab loader that adds a skip decision. Whichever of activateAllLoaded,
 * startDelayedLoading or forceInstantLoad runs first computes skipThis once and caches it. A
 * skipped loader activates nothing yet still dispatches completion. The counts, Awake and index
 * selection repeat the base class; because they are declared with new, calls through a
 * RandomizedPrefabLoader reference reach the base versions.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterCoolerPrefabLoader : RandomizedPrefabLoader
{
	private static ShuffleBag<bool> skipWaterCoolers;

	private bool skipThis = false;
	private bool checkedWaterCoolerAllowance = false;

	public WaterCoolerPrefabLoader() {}

	public new void setItemCounts(int minCount, int maxCount)
	{
		minItemCount = minCount;
		maxItemCount = maxCount;
	}

	private static void checkWaterCoolerInit()
	{
		if(skipWaterCoolers == null)
		{
			// Bag of two false entries and one true entry, shared by every instance.
			skipWaterCoolers = new ShuffleBag<bool>(4);
			skipWaterCoolers.Add(false, 2);
			skipWaterCoolers.Add(true, 1);
		}
	}

	public new void Awake()
	{
		if(Application.isPlaying)
		{
			minItemCount = Mathf.Clamp(minItemCount, 0, maxItemCount);
			maxItemCount = Mathf.Clamp(maxItemCount, minItemCount, prefabData.Length);

			setIndexListing();
		}
	}

	/// <summary>
	/// Same selection as the base class; with min 1 and max 3 the count is 1, 2 or 3.
	/// </summary>
	private void setIndexListing()
	{
		activationList = new List<int>(prefabData.Length);
		for(int i = 0; i < prefabData.Length; i ++)
			activationList.Add(i);

		int activationCount = Random.Range(minItemCount, maxItemCount + 1);
		while(activationList.Count > activationCount)
			activationList.RemoveAt(Random.Range(0, activationList.Count));

		lastLoadedIndex = activationList.Count;
	}

	public override void activateAllLoaded()
	{
		checkWaterCoolerAllowance();

		if(skipThis == false)
		{
			for(int i = activationList.Count - 1; i > -1; i --)
				prefabData[activationList[i]].activate();
		}

		Destroy(this);
	}

	private void checkWaterCoolerAllowance()
	{
		if(checkedWaterCoolerAllowance)
			return;
		checkedWaterCoolerAllowance = true;
		skipThis = skipWaterCooler();
	}

	public override void startDelayedLoading()
	{
		checkWaterCoolerAllowance();

		// A skipped loader reports completion without activating itself or starting the coroutine.
		if(skipThis)
		{
			dispatchComplete();
			return;
		}

		gameObject.SetActive(true);
		StartCoroutine(loadOneByOne());
	}

	public override void forceInstantLoad()
	{
		checkWaterCoolerAllowance();

		if(skipThis == false)
		{
			StopAllCoroutines();
			
			// Same catch-up as the base forceInstantLoad: entries above lastLoadedIndex, then the
			// rest downward, each activated once.
			if(lastLoadedIndex >= activationList.Count)
				lastLoadedIndex = activationList.Count - 1;
			for(int i = activationList.Count - 1; i > lastLoadedIndex; i --)
				prefabData[activationList[i]].activate();
			
			for(int i = lastLoadedIndex; i > - 1; i --)
			{
				prefabData[activationList[i]].activate();
				lastLoadedIndex = i;
			}
		}

		dispatchComplete();
	}

	private static bool skipWaterCooler()
	{
		return false;
	}
}
