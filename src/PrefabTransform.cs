/*
 * Placeholder that spawns a linked prefab at its own pose, letting a PrefabReplacer on the prefab
 * substitute another. Later it activates the spawned object's PropLayeringObject and then removes
 * itself after 0.4 seconds.
 */
using UnityEngine;

public class PrefabTransform : MonoBehaviour
{
	[SerializeField]
	protected GameObject prefabLink;

	protected GameObject spawnedObject;
	protected string status;

	public bool isTutorialTargetable;

	public PrefabTransform() {}

	public void setPrefabLink(GameObject _prefabLink)
	{
		prefabLink = _prefabLink;
	}

	public virtual void load(bool _isFirstRoom = false)
	{
		Transform t = transform;
		if(prefabLink == null)
			return;

		PrefabReplacer replacer = prefabLink.GetComponent<PrefabReplacer>();
		if(replacer != null)
			prefabLink = replacer.getPrefab();
		if(prefabLink == null)
			return;

		spawnedObject = (GameObject)Instantiate(prefabLink, t.position, t.rotation);
		Transform tSpawned = spawnedObject.transform;
		// The clone ends up as a sibling of this placeholder under the same parent, so destroying
		// the placeholder does not take the clone with it.
		tSpawned.parent = t;
		tSpawned.parent = t.parent;

		if(_isFirstRoom)
		{
			PropLayeringObject p = spawnedObject.GetComponent<PropLayeringObject>();
			if(p != null)
				p.activate();
		}

		if(isTutorialTargetable)
			spawnedObject.AddComponent<PropTutorialTargetable>();
	}

	public void activate()
	{
		if(spawnedObject == null)
		{
			// Loading with the first-room flag already activates the layering object, so both
			// branches only clean up.
			load(true);

			if(spawnedObject == null)
			{
				prefabLink = null;
				spawnedObject = null;
				Destroy(gameObject, .4f);
				return;
			}

			prefabLink = null;
			spawnedObject = null;
			Destroy(gameObject, .4f);
			return;
		}

		PropLayeringObject p = spawnedObject.GetComponent<PropLayeringObject>();
		if(p != null)
			p.activate();
		prefabLink = null;
		spawnedObject = null;
		Destroy(gameObject, .4f);
	}
}
