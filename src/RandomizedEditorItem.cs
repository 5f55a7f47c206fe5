/*
 * Editor-side holder for a minimum and maximum item count, both defaulting to one.
 */
using UnityEngine;

public class RandomizedEditorItem : MonoBehaviour
{
	[SerializeField]
	public int minItemCount = 1;
	[SerializeField]
	public int maxItemCount = 1;

	public RandomizedEditorItem(){}
}
