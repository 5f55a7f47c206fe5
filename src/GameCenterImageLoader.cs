/*
 * Maps player ids to image files in the app's persistent data folder and loads them into
 * materials. Init runs once, lazily through initCheck: it loads two fallback textures from
 * Resources and indexes each file on disk by its name minus the last four characters. loadMaterial
 * sets a fallback texture at once and, when the id has an indexed file, starts a WWW coroutine
 * that swaps in the image when it arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class GameCenterImageLoader : MonoBehaviour {
	
	private static Dictionary<string,string> imagePaths = null;
	
	private static Texture2D _defaultTex;
	private static Texture2D _localTex;
	
	private IEnumerator load(string path, Material mat){
		
		WWW www = new WWW(path);
		StartCoroutine(log(www));
		
		// LoadImageIntoTexture replaces this 1x1 placeholder's size and contents with the loaded
		// image.
		Texture2D tex = new Texture2D(1,1);
		
		while(!www.isDone){
			yield return www;
		}
		www.LoadImageIntoTexture(tex);
		mat.mainTexture = tex;
	}
	
	IEnumerator log(WWW ww){
		while(!ww.isDone){
			yield return new WaitForSeconds(0.1f);
		}
	}
	
	public void Abort(){
		StopAllCoroutines();
	}
	
	public void loadToObjectsMaterial(string id){
		loadMaterial(renderer.material, id);
	}
	
	public Material loadMaterial(Material m, string id){
		initCheck();
		
		// Cancels any load still running on this component, so an older request cannot overwrite
		// the texture set below.
		StopAllCoroutines();
		Material mat = m;
		// A null id gets _localTex and no download; any other id shows _defaultTex until its file
		// loads.
		if(id == null){	
			mat.mainTexture = _localTex;
			return mat;
		}
		else{			
			mat.mainTexture = _defaultTex;
		}
		
		string path = getPathForPlayer(id);
		if(path != null){
			StartCoroutine(load(path, mat));
		}
		
		return mat;
	}
	
	private static string getPathForPlayer(string id){
		// Colons are removed so the id matches the file-name keys, e.g. "a:b" is looked up as
		// "ab".
		id = id.Replace(":", string.Empty);
		if(imagePaths.ContainsKey(id)){
			return imagePaths[id];
		}
		return null;
	}
	
	static bool isLoaded = false;
	static char[] divider;
	
	public static void Init(){
		if(!isLoaded){
			isLoaded = true;
			imagePaths = new Dictionary<string, string>();
			
			//init resources
			divider = new char[1];
			divider[0] = '/';
			
			_defaultTex = Resources.Load("default_avatar") as Texture2D;
			_localTex = Resources.Load("defaultProfileImage1") as Texture2D;
			
			loadImagesFromDisk();
		}
	}
	
	private static void initCheck(){
		if(!isLoaded){
			Init();
		}
	}
	
	public static void loadImagesFromDisk(){
		string[] fileEntries = Directory.GetFiles(Application.persistentDataPath);
		
		fileEntries = Directory.GetFiles(Application.persistentDataPath);
		
		foreach(string path in fileEntries) {
			addImagePath(path);
		}
	}
	
	public static void clearImagesFromDisk(){
		string[] fileEntries = Directory.GetFiles(Application.persistentDataPath);
		
		fileEntries = Directory.GetFiles(Application.persistentDataPath);
		
		foreach(string path in fileEntries) {
			if(path.EndsWith(".png")) {
				File.Delete(path);
			}
		}
	}
	
	public static void addImagePath(string _path){
		initCheck();
		
		string[] exploded = _path.Split(divider);
		string id = exploded[exploded.Length-1];
		
		// Drops a four-character extension: ".../abc.png" gives id "abc"; the name must be at
		// least four characters long.
		id = id.Remove(id.Length-4,4);
		
		// For duplicate ids the first path found is kept.
		if(id == null || imagePaths.ContainsKey(id)){
			return;
		}
		
		imagePaths.Add(id, "file://"+_path);
	}
}
