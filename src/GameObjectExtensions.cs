/*
 * Extension methods that load materials and textures from Resources and apply them to a
 * GameObject's renderer, logging an error and changing nothing when either is missing. A static
 * list caches prefetched textures. PreFetchTexture returns an index into that list for
 * setPrefetchedTexture, and setTexture by name checks the list before loading from Resources.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameObjectExtensions {
	/// <summary>
	/// Shared by every GameObject and only ever appended to, so returned indices stay valid for the
	/// program's run.
	/// </summary>
	private static List<Texture2D> prefetched = new List<Texture2D>();
	
	public static void setMaterial(this GameObject _object, string materialName){
		Material mat = Resources.Load(materialName) as Material;
		setMaterial(_object, mat);
	}
	
	public static void setMaterial(this GameObject _object, Material _material){
		Renderer renderer = _object.renderer;
		if(renderer == null || _material == null){
			Debug.LogError("material is null or gameobject has no renderer");
			return;
		}
		
		renderer.material = _material;
	}
	
	/// <summary>
	/// Returns the new index, or -1 when loading fails; prefetching a name twice stores it twice
	/// under two indices.
	/// </summary>
	public static int PreFetchTexture(this GameObject _object, string _textureName){
		
		Texture2D texture = Resources.Load(_textureName) as Texture2D;
		if(texture == null){
			Debug.LogError("could not found texture");
			return -1;
		}
		
		prefetched.Add(texture);
		return prefetched.Count-1;
	}
	
	public static void setPrefetchedTexture(this GameObject _object, int _index){
		if(_index >= 0 && _index < prefetched.Count){
			setTexture(_object, prefetched[_index]);
		}else{
			Debug.LogError("invealid index");
		}
	}
	
	public static void setTexture(this GameObject _object, Texture2D _texture){
		Renderer renderer = _object.renderer;
		if(renderer == null || _texture == null){
			Debug.LogError("texture is null or gameobject has no renderer");
			return;
		}
		
		renderer.material.SetTexture("_MainTex",_texture);
	}
	
	public static void setTexture(this GameObject _object, string _texture){
		Texture2D texture = null;
		// The loop does not stop at a match, so with duplicate names the last one wins.
		for(int i = 0; i<prefetched.Count;i++){
			if(prefetched[i].name == _texture){
				texture = prefetched[i];
			}
		}
		
		if(texture == null)
			texture = Resources.Load(_texture) as Texture2D;
		
		setTexture(_object, texture);
	}
}
