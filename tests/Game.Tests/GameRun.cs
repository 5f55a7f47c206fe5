using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Starts the game as the example does, from an empty scene and the given saved values, and
/// drives it through the example's own input and screen report.
/// </summary>
static class GameRun
{
	public static void launch(params object[] _savedKeysAndValues)
	{
		newProcess();
		PlayerPrefs.DeleteAll();
		for(int i = 0; i < _savedKeysAndValues.Length; i += 2)
		{
			string key = (string)_savedKeysAndValues[i];
			object value = _savedKeysAndValues[i + 1];
			if(value is int) PlayerPrefs.SetInt(key, (int)value);
			else PlayerPrefs.SetString(key, (string)value);
		}
		GameScene.build();
		EngineLoop.frame();
	}

	/// <summary>
	/// An empty scene, and the game's statics that only a new process clears (the score
	/// service's subscription and multipliers, the room count, the count of breaks that drop a
	/// coin) start afresh.
	/// </summary>
	static void newProcess()
	{
		EngineLoop.reset();
		typeof(BaseProp).GetField("PropDestroyed", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		foreach(FieldInfo field in typeof(GameScores).GetFields(BindingFlags.NonPublic | BindingFlags.Static).Where(f => f.FieldType == typeof(float) && !f.IsLiteral))
			field.SetValue(null, 1f);
		typeof(Room).GetProperty("lastRoomNumber").SetValue(null, 0);
		typeof(PropBreakEffect).GetField("CoinCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
	}

	/// <summary>
	/// The program started again on what it saved, as after quitting it.
	/// </summary>
	public static void relaunch()
	{
		newProcess();
		GameScene.build();
		EngineLoop.frame();
	}

	/// <summary>
	/// From a saved game (rounds played, coins) to the menu after the splash.
	/// </summary>
	public static void toMenu(int _coins = 0)
	{
		launch("RoundCount", 1, "TutorialsRewarder", 1, "Coins", _coins);
		EngineLoop.run(5f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
	}

	public static string screen()
	{
		return ScreenReport.describe();
	}

	/// <summary>
	/// Taps the first button on the screen report whose line holds the given words.
	/// </summary>
	public static void tap(string _button)
	{
		string line = screen().Split('\n').First(l => l.Contains(_button) && l.Contains(" at "));
		string[] words = line.Substring(line.LastIndexOf(" at ") + 4).Split(' ');
		float x = float.Parse(words[0]);
		float y = float.Parse(words[1]);
		Program.drag(x, y, x, y);
	}

	public static void tap(float _x, float _y)
	{
		Program.drag(_x, _y, _x, _y);
	}

	/// <summary>
	/// What the game and its stand-ins print while the action runs.
	/// </summary>
	public static string output(Action _action)
	{
		TextWriter original = Console.Out;
		StringWriter captured = new StringWriter();
		Console.SetOut(captured);
		try
		{
			_action();
		}
		finally
		{
			Console.SetOut(original);
		}
		return captured.ToString();
	}

	public static void noExceptions()
	{
		Assert.Empty(EngineLoop.exceptions.Select(e => e.ToString()));
	}
}
