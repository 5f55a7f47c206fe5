// Stand-in for the GameAnalytics plug-in: prints each event it would send.
using UnityEngine;

public static class GA
{
	public static class API
	{
		public static class Design
		{
			/// <summary>
			/// Only logs; the real SDK sends events to its servers.
			/// </summary>
			public static void NewEvent(string eventName)
			{
				Debug.Log("GameAnalytics design event: " + eventName);
			}

			public static void NewEvent(string eventName, float eventValue)
			{
				Debug.Log("GameAnalytics design event: " + eventName + " = " + eventValue);
			}
		}

		public static class Business
		{
			public static void NewEvent(string eventName, string currency, int amount)
			{
				Debug.Log("GameAnalytics business event: " + eventName + " " + amount + " " + currency);
			}
		}
	}
}
