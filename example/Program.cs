using System;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Runs the game and reads one command a line from standard input:
/// wait S | tap X Y | drag X1 Y1 X2 Y2 | key NAME S | screen | background | foreground | quit.
/// Screen positions are pixels of the 960x640 screen, origin at the bottom left.
/// </summary>
public static class Program
{
	const int dragFrames = 10;

	public static void Main()
	{
		GameScene.build();
		EngineLoop.frame();

		string line;
		while((line = Console.ReadLine()) != null)
		{
			string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
			if(words.Length == 0)
				continue;

			switch(words[0])
			{
			case "wait":
				EngineLoop.run(number(words[1]));
				break;

			case "tap":
				drag(number(words[1]), number(words[2]), number(words[1]), number(words[2]));
				break;

			case "drag":
				drag(number(words[1]), number(words[2]), number(words[3]), number(words[4]));
				break;

			case "key":
				key((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), number(words[2]));
				break;

			case "screen":
				Console.Write(ScreenReport.describe());
				break;

			case "background":
				EngineLoop.pause(true);
				break;

			case "foreground":
				EngineLoop.pause(false);
				break;

			case "quit":
				EngineLoop.quit();
				return;

			default:
				Console.WriteLine("? wait S | tap X Y | drag X1 Y1 X2 Y2 | key NAME S | screen | background | foreground | quit");
				break;
			}
		}
		EngineLoop.quit();
	}

	static float number(string _word)
	{
		return float.Parse(_word, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// Holds the key for the given seconds, then lets it go.
	/// </summary>
	public static void key(KeyCode _key, float _seconds)
	{
		EngineLoop.setKeys(_key);
		EngineLoop.run(_seconds);
		EngineLoop.setKeys();
		EngineLoop.frame();
	}

	/// <summary>
	/// One finger down at the first point, moved to the second over a few frames and lifted there.
	/// </summary>
	public static void drag(float _x1, float _y1, float _x2, float _y2)
	{
		Vector2 from = new Vector2(_x1, _y1);
		Vector2 to = new Vector2(_x2, _y2);
		Vector2 last = from;
		EngineLoop.setTouches(new Touch { fingerId = 0, position = from, phase = TouchPhase.Began });
		EngineLoop.frame();
		if(from != to)
		{
			for(int i = 1; i <= dragFrames; i++)
			{
				Vector2 now = from + (to - from) * (i / (float)dragFrames);
				EngineLoop.setTouches(new Touch { fingerId = 0, position = now, deltaPosition = now - last, phase = TouchPhase.Moved });
				EngineLoop.frame();
				last = now;
			}
		}
		EngineLoop.setTouches(new Touch { fingerId = 0, position = to, phase = TouchPhase.Ended });
		EngineLoop.frame();
	}
}
