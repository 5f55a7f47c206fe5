// Stand-in for the Prime31 plug-ins (prefs, Etcetera, Twitter): prefs over PlayerPrefs, no badge, no Twitter account.
using UnityEngine;

namespace P31
{
	// The game imports this namespace; the stand-in needs nothing else in it.
	internal static class Namespace
	{
	}
}

public static class P31Prefs
{
	public static bool synchronize()
	{
		PlayerPrefs.Save();
		return true;
	}

	public static void setString(string key, string value)
	{
		PlayerPrefs.SetString(key, value);
	}

	public static void setInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
	}

	public static void setFloat(string key, float value)
	{
		PlayerPrefs.SetFloat(key, value);
	}

	public static string getString(string key)
	{
		return PlayerPrefs.GetString(key);
	}

	public static int getInt(string key)
	{
		return PlayerPrefs.GetInt(key);
	}

	public static float getFloat(string key)
	{
		return PlayerPrefs.GetFloat(key);
	}

	public static void removeAll()
	{
		PlayerPrefs.DeleteAll();
	}
}

public static class EtceteraBinding
{
	public static void setBadgeCount(int count)
	{
	}
}

public static class TwitterBinding
{
	public static bool isTweetSheetSupported()
	{
		return false;
	}

	public static bool canUserTweet()
	{
		return false;
	}
}
