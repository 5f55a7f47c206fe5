/*
 * Keeps gold, silver and bronze frame textures in a static list and maps a rank onto them, with
 * rank 1 at index 0. PrefetchTextures must run before SetTexure.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerFrame : MonoBehaviour {
	
	static List<Texture2D> prefetched = new List<Texture2D>();
	
	public void SetTexure (int rank) {
		GameObjectExtensions.setTexture(gameObject,getTexture(rank));
	}
	
	/// <summary>
	/// Rank 2 gives index 1, which is silver while all three loads succeed. A failed load shifts
	/// later textures one slot down, and a rank past the list throws.
	/// </summary>
	public static Texture2D getTexture(int rank) {
		return prefetched[rank-1];
	}
	
	public static void PrefetchTextures () {
		PreFetchTexture("frame_gold");
		PreFetchTexture("frame_silver");
		PreFetchTexture("frame_bronze");
	}
	
	static int PreFetchTexture (string _textureName) {
		Texture2D texture = Resources.Load(_textureName) as Texture2D;
		if(texture == null){
			Debug.LogError("could not found texture");
			return -1;
		}
		
		prefetched.Add(texture);
		return prefetched.Count-1;
	}
}
