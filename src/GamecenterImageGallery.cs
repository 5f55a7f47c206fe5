using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GamecenterImageGallery : MonoBehaviour {
	
	private static Dictionary<string, Texture2D> images = null;
	
	private static GamecenterImageGallery instance;
	
	private static char[] divider;
	
	private static Queue<string> processQueue;
	private static bool processing;
	private static Texture2D defaultTexture;
	
	public static void addImage(string _path){
		if(instance == null){
			Init();
		}
		
		if(processing){
			processQueue.Enqueue(_path);
		}
		else{
			processing = true;
			instance.StartCoroutine(instance.loadImage(_path));
		}
	}

	public static void ClearImageData(string path)
	{
	}
	
	private IEnumerator loadImage(string _path){
		string[] exploded = _path.Split(divider);
		string id = exploded[exploded.Length-1];
		if(id != null){
			WWW ww = new WWW("file://" + _path);
			yield return ww;
		
			#if UNITY_ANDROID
			Texture2D texture = new Texture2D(512, 512, TextureFormat.ARGB32, false);
			
			ww.LoadImageIntoTexture(texture);
			#else
			Texture2D texture = ww.texture;
			#endif
		
			id = id.Remove(id.Length-4,4);
		
			if(texture != null && !images.ContainsKey(id)){	
				images.Add(id, texture);
			}
		}
		
		onComplete();
	}
	
	public static void setDefaultTexture(Texture2D _texture){
		defaultTexture = _texture;
	}
	
	public static Texture2D getTexture(string playerId){
		playerId = playerId.Replace(":", string.Empty);
		if(images == null || !images.ContainsKey(playerId)){
			return defaultTexture;
		}
		
		return images[playerId];
	}
	
	private void onComplete(){
		if(processQueue.Count < 1){
			processing = false;
		}
		else{
			StartCoroutine(loadImage(processQueue.Dequeue()));
		}
	}

	
	private static void Init(){
		//init resources
		divider = new char[1];
		divider[0] = '/';
		
		GameObject go = new GameObject("GCimageGallery");
		instance = go.AddComponent<GamecenterImageGallery>();
 		images = new Dictionary<string, Texture2D>();
		processQueue = new Queue<string>();
	}
}
