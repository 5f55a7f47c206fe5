// Stand-in for the ClockStone audio toolkit: keeps categories, items and volumes, and tracks and prints what plays (no sound output).
using System.Collections.Generic;
using UnityEngine;

public class AudioController : MonoBehaviour
{
	public static AudioController Instance;

	private class Sound
	{
		public AudioItem item;
		public float endsAt;
		public bool paused;
		public float remaining;
	}

	private Dictionary<string, AudioCategory> categories = new Dictionary<string, AudioCategory>();
	private Dictionary<string, AudioItem> items = new Dictionary<string, AudioItem>();
	private List<Sound> sounds = new List<Sound>();
	private Sound music;
	private float globalVolume = 1f;

	private void Awake()
	{
		Instance = this;
	}

	public AudioItem _GetAudioItem(string audioID)
	{
		AudioItem item;
		items.TryGetValue(audioID, out item);
		return item;
	}

	public static AudioCategory NewCategory(string name)
	{
		AudioCategory category = new AudioCategory();
		category.name = name;
		Instance.categories[name] = category;
		return category;
	}

	public static AudioCategory GetCategory(string name)
	{
		AudioCategory category;
		Instance.categories.TryGetValue(name, out category);
		return category;
	}

	/// <summary>
	/// Clips added under an ID that exists become further sub items of that item.
	/// </summary>
	public static AudioItem AddToCategory(AudioCategory category, AudioClip clip, string audioID)
	{
		AudioItem item = Instance._GetAudioItem(audioID);
		if(item == null) {
			item = new AudioItem();
			item.audioID = audioID;
			item.category = category;
			item.subItems = new AudioSubItem[0];
			Instance.items.Add(audioID, item);
		}

		AudioSubItem subItem = new AudioSubItem();
		subItem.clip = clip;
		System.Array.Resize(ref item.subItems, item.subItems.Length + 1);
		item.subItems[item.subItems.Length - 1] = subItem;
		return item;
	}

	public static bool IsValidAudioID(string audioID)
	{
		return Instance.items.ContainsKey(audioID);
	}

	public static void Play(string audioID)
	{
		start(audioID, 1f, 0f);
	}

	public static void Play(string audioID, float volume, float delay)
	{
		start(audioID, volume, delay);
	}

	public static void PlayMusic(string audioID)
	{
		StopMusic();
		Instance.music = start(audioID, 1f, 0f);
	}

	public static void StopMusic()
	{
		Instance.sounds.Remove(Instance.music);
		Instance.music = null;
	}

	public static void PauseMusic()
	{
		if(Instance.music != null) {
			pause(Instance.music);
		}
	}

	public static void UnpauseMusic()
	{
		if(Instance.music != null) {
			unpause(Instance.music);
		}
	}

	public static AudioItem GetCurrentMusic()
	{
		prune();
		if(Instance.music == null) {
			return null;
		}

		return Instance.music.item;
	}

	public static void Stop(string audioID)
	{
		Instance.sounds.RemoveAll(sound => sound.item.audioID == audioID);
	}

	public static void stopCategory(string categoryName)
	{
		Instance.sounds.RemoveAll(sound => sound.item.category.name == categoryName);
	}

	public static void PauseCategory(string categoryName)
	{
		foreach(Sound sound in Instance.sounds) {
			if(sound.item.category.name == categoryName) {
				pause(sound);
			}
		}
	}

	public static void UnpauseCategory(string categoryName)
	{
		foreach(Sound sound in Instance.sounds) {
			if(sound.item.category.name == categoryName) {
				unpause(sound);
			}
		}
	}

	public static void UnpauseAll()
	{
		foreach(Sound sound in Instance.sounds) {
			unpause(sound);
		}
	}

	public static bool IsPlaying(string audioID)
	{
		return GetPlayingAudioObjectsCount(audioID) > 0;
	}

	public static int GetPlayingAudioObjectsCount(string audioID)
	{
		prune();
		return Instance.sounds.FindAll(sound => sound.item.audioID == audioID).Count;
	}

	public static void SetGlobalVolume(float volume)
	{
		Instance.globalVolume = volume;
	}

	public static void SetCategoryVolume(string categoryName, float volume)
	{
		AudioCategory category = GetCategory(categoryName);
		if(category != null) {
			category.volume = volume;
		}
	}

	/// <summary>
	/// Sub items play in turn. A sound lasts its delay plus its clip's length in real time; a looping item lasts until stopped.
	/// </summary>
	private static Sound start(string audioID, float volume, float delay)
	{
		AudioItem item = Instance._GetAudioItem(audioID);
		if(item == null) {
			return null;
		}

		// Sub items are taken strictly in turn, whatever the item's pick mode; the toolkit can
		// also choose them at random.
		AudioSubItem subItem = item.subItems[item.nextSubItem];
		item.nextSubItem = (item.nextSubItem + 1) % item.subItems.Length;

		Sound sound = new Sound();
		sound.item = item;
		sound.endsAt = item.Loop ? float.MaxValue : Time.realtimeSinceStartup + delay + subItem.clip.length;
		Instance.sounds.Add(sound);

		Debug.Log("AudioController: play " + audioID + " (" + item.category.name + ", volume "
			+ (Instance.globalVolume * item.category.volume * volume) + ")");
		return sound;
	}

	private static void pause(Sound sound)
	{
		if(!sound.paused) {
			sound.paused = true;
			sound.remaining = sound.endsAt - Time.realtimeSinceStartup;
		}
	}

	private static void unpause(Sound sound)
	{
		if(sound.paused) {
			sound.paused = false;
			sound.endsAt = Time.realtimeSinceStartup + sound.remaining;
		}
	}

	private static void prune()
	{
		float now = Time.realtimeSinceStartup;
		Instance.sounds.RemoveAll(sound => !sound.paused && now > sound.endsAt);
		if(!Instance.sounds.Contains(Instance.music)) {
			Instance.music = null;
		}
	}
}

public class AudioCategory
{
	internal string name;
	internal float volume = 1f;
}

public class AudioItem
{
	public string audioID;
	public AudioSubItem[] subItems;
	public bool Loop;

	internal AudioCategory category;
	internal int nextSubItem;
}

public class AudioSubItem
{
	/// <summary>
	/// Never read here; the toolkit shifts the played sub item's pitch by this amount.
	/// </summary>
	public float PitchShift;

	internal AudioClip clip;
}
