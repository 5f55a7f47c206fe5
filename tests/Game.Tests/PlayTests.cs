using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives a round as the player would: the character, its reach, the props, doors, texts and
/// buttons on the screen.
/// </summary>
static class Play
{
	/// <summary>
	/// From the menu of a saved game into a round, up to the end of its countdown.
	/// </summary>
	public static void round(params object[] _savedKeysAndValues)
	{
		GameRun.launch(new object[] { "RoundCount", 2, "TutorialsRewarder", 1 }.Concat(_savedKeysAndValues).ToArray());
		EngineLoop.run(5f);
		Lantalin.instance.changeStateTo(LantalinState.Game);
		EngineLoop.run(4.5f);
		Assert.Contains("ControllerButton", GameRun.screen());
	}

	public static GameObject character()
	{
		return GameObject.Find("Character0");
	}

	/// <summary>
	/// Moves the character so that its weapon's reach of the given kind lies on the target.
	/// </summary>
	public static void reach<T>(GameObject _target) where T : DamagePoint
	{
		Transform point = character().GetComponentInChildren<T>().transform;
		Vector3 shift = _target.transform.position - point.position;
		shift.y = 0f;
		character().transform.position += shift;
	}

	/// <summary>
	/// Swings at the target with Space until it breaks.
	/// </summary>
	public static void smash(GameObject _target)
	{
		reach<DirectionalSphereDamagePoint>(_target);
		for(int i = 0; i < 20 && _target != null; i++)
			Program.key(KeyCode.Space, 0.7f);
		Assert.True(_target == null, "the prop still stands");
	}

	/// <summary>
	/// A power-up or coin dropped where the character stands, picked up on the next frame.
	/// </summary>
	public static void pickUp(string _collectable)
	{
		UnityEngine.Object.Instantiate(Resources.Load("Collectables/" + _collectable), character().transform.position, Quaternion.identity);
		EngineLoop.frame();
	}

	public static Room room()
	{
		return Room.getLatestRoom();
	}

	public static GameObject door()
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(NextRoomDoor)).Cast<NextRoomDoor>().First(d => d.transform.parent == room().transform).gameObject;
	}

	/// <summary>
	/// The props of the room entered last whose name starts with the given one.
	/// </summary>
	public static List<GameObject> props(string _name)
	{
		return UnityEngine.Object.FindObjectsOfType(typeof(PropHealth)).Cast<PropHealth>()
			.Where(p => p.transform.root == room().transform && p.name.StartsWith(_name)).Select(p => p.gameObject).ToList();
	}

	public static List<string> texts()
	{
		return GameRun.screen().Split('\n').Where(l => l.StartsWith("text \"")).Select(l => l.Substring(6, l.LastIndexOf("\" at ") - 6)).ToList();
	}

	public static string timer()
	{
		return texts().Single(t => t.Length == 4 && t[1] == ':');
	}

	public static string score()
	{
		return texts().Single(t => t.All(char.IsDigit));
	}

	/// <summary>
	/// The screen positions of the 2D buttons of the given class, left to right.
	/// </summary>
	public static List<Vector2> buttons(string _class)
	{
		return GameRun.screen().Split('\n').Where(l => l.StartsWith("button " + _class + " at "))
			.Select(l => l.Split(' ')).Select(w => new Vector2(float.Parse(w[3]), float.Parse(w[4]))).OrderBy(p => p.x).ToList();
	}

	public static void tap(Vector2 _position)
	{
		GameRun.tap(_position.x, _position.y);
	}
}

public class PlayTests
{
	[Fact]
	public void arrowKeysAndTheJoystickMoveTheCharacter()
	{
		Play.round();
		Transform character = Play.character().transform;

		Vector3 start = character.position;
		Program.key(KeyCode.RightArrow, 0.5f);
		Vector3 byKey = character.position - start;

		start = character.position;
		Vector2 stick = Play.buttons("ControllerJoystick")[0];
		Program.drag(stick.x, stick.y, stick.x + 60f, stick.y);
		Vector3 byStick = character.position - start;

		Assert.True(byKey.magnitude > 1f && byStick.magnitude > 1f, byKey + " " + byStick);
		Assert.True(Vector3.Dot(byKey.normalized, byStick.normalized) > 0.9f, byKey + " " + byStick);
		GameRun.noExceptions();
	}

	[Fact]
	public void theCharacterWalksIdlesAndWhirlsForAsLongAsEachLasts()
	{
		Play.round();
		Animation mesh = Play.character().GetComponentInChildren<Animation>();

		EngineLoop.setKeys(KeyCode.RightArrow);
		EngineLoop.run(3f);
		Assert.True(mesh.IsPlaying("WalkForward"));
		EngineLoop.setKeys();
		EngineLoop.run(5f);
		Assert.True(mesh.IsPlaying("Idle"));
		Play.pickUp("Disco");
		EngineLoop.run(3f);
		Assert.True(mesh.IsPlaying("Whirlwind"));
		GameRun.noExceptions();
	}

	[Fact]
	public void spaceOrTheAttackButtonBreaksAPropInReachForItsScore()
	{
		Play.round();

		Play.smash(Play.props("ob_filecabinet")[0]);
		EngineLoop.run(0.5f);
		Assert.Equal("150", Play.score());

		// A plant carries no value: it breaks and scores nothing.
		GameObject plant = Play.props("ob_plant")[0];
		Play.reach<DirectionalSphereDamagePoint>(plant);
		for(int i = 0; i < 20 && plant != null; i++)
		{
			GameRun.tap("ControllerButton");
			EngineLoop.run(0.5f);
		}
		Assert.True(plant == null);
		Assert.Equal("150", Play.score());
		GameRun.noExceptions();
	}

	[Fact]
	public void theJoystickFireButtonHeldDownSwingsOnce()
	{
		Play.round();
		string output = GameRun.output(() => Program.key(KeyCode.JoystickButton0, 3f));
		Assert.Single(output.Split('\n'), l => l.Contains("Swing"));
		GameRun.noExceptions();
	}

	[Fact]
	public void aWeaponSwappedInARoundSwingsAndARemovedWeaponLeavesTheCharacter()
	{
		Play.round();
		PlayerCharacter player = Play.character().GetComponent<PlayerCharacter>();

		player.SetWeapon(PlayerWeaponSelector.HAMMER);
		Play.smash(Play.props("ob_filecabinet")[0]);

		player.RemoveWeapon();
		EngineLoop.frame();
		Assert.DoesNotContain(Play.character().GetComponentsInChildren<Transform>(), t => t.name.StartsWith(PlayerWeaponSelector.HAMMER));
		GameRun.noExceptions();
	}

	[Fact]
	public void aDestroyedCharacterOrExplosionLeavesTheStaticEvents()
	{
		Play.round();
		new GameObject("Explosion").AddComponent<OneShotExplosion>();
		UnityEngine.Object.Destroy(GameObject.Find("Explosion"));
		UnityEngine.Object.Destroy(Play.character());
		EngineLoop.frame();

		foreach(FieldInfo field in new[] { typeof(SloMo).GetField("timeFlowChanged", BindingFlags.NonPublic | BindingFlags.Static),
			typeof(CollectableDoubleSpeed).GetField("BonusSpeedStarted", BindingFlags.NonPublic | BindingFlags.Static),
			typeof(CollectableDoubleSpeed).GetField("BonusSpeedEnded", BindingFlags.NonPublic | BindingFlags.Static),
			typeof(GameModule).GetField("gameEnded", BindingFlags.NonPublic | BindingFlags.Static),
			typeof(GameModule).GetField("exitGame", BindingFlags.NonPublic | BindingFlags.Static) })
		{
			Delegate handlers = (Delegate)field.GetValue(null);
			Assert.DoesNotContain(handlers == null ? new Delegate[0] : handlers.GetInvocationList(), h => h.Target is UnityEngine.Object o && o == null);
		}
	}

	[Fact]
	public void discoStartsAFrenzyWhoseWhirlwindBreaksPropsUntilItEnds()
	{
		Play.round("UiDisco", 1);

		Play.pickUp("Disco");
		Assert.Contains("2.0x", Play.texts());

		// The whirlwind breaks what it reaches without a swing, at the frenzy's double score.
		Play.reach<FrenzyWeaponCollideAttack>(Play.props("ob_filecabinet")[0]);
		EngineLoop.run(1f);
		Assert.Empty(Play.props("ob_filecabinet"));
		Assert.Equal("300", Play.score());

		// 8 s and one more for the saved level.
		EngineLoop.run(7.5f);
		Assert.Contains("2.0x", Play.texts());
		EngineLoop.run(1f);
		Assert.DoesNotContain("2.0x", Play.texts());

		GameObject chair = Play.props("ob_officechair")[0];
		Play.reach<FrenzyWeaponCollideAttack>(chair);
		EngineLoop.run(1f);
		Assert.True(chair != null);
		GameRun.noExceptions();
	}

	[Fact]
	public void powerUpsTakeEffectForTheirTimeLengthenedByTheirLevel()
	{
		Play.round("UiCoffee", 1, "UiSuperSize", 2, "UiFreeze", 1);
		Transform character = Play.character().transform;
		Func<float> walk = () =>
		{
			Vector3 start = character.position;
			Program.key(KeyCode.RightArrow, 0.5f);
			EngineLoop.run(0.5f);
			return (character.position - start).magnitude;
		};

		// Coffee: faster for 5 s, plus 1 s for the level.
		float normal = walk();
		Play.pickUp("CoffeePot");
		EngineLoop.run(5.1f);
		Assert.True(walk() > normal * 1.3f);
		Assert.True(walk() < normal * 1.1f);

		// Size: bigger for 5 s, plus 2 s for the level.
		Play.pickUp("SizeMultiplier");
		EngineLoop.run(6.5f);
		Assert.Equal(1.5f, character.localScale.x, 2);
		EngineLoop.run(1.5f);
		Assert.Equal(1f, character.localScale.x, 2);

		// Watch: the round's timer stands for 3 s, plus 1 s for the level.
		string time = Play.timer();
		Play.pickUp("Watch");
		EngineLoop.run(3.5f);
		Assert.Equal(time, Play.timer());
		EngineLoop.run(1.5f);
		Assert.NotEqual(time, Play.timer());
		GameRun.noExceptions();
	}

	[Fact]
	public void aSecondPowerUpOfTheSameKindLastsItsFullTimeBeyondTheFirst()
	{
		Play.round();
		Transform character = Play.character().transform;
		PlayerSpeed speed = Play.character().GetComponent<PlayerSpeed>();
		Action pickUpAll = () =>
		{
			Play.pickUp("SizeMultiplier");
			Play.pickUp("CoffeePot");
			GameObject points = new GameObject("DoublePoints");
			points.AddComponent<MeshRenderer>();
			points.AddComponent<CollectableDoublePoints>().collect(Play.character());
		};

		// Each lasts 5 s: the second ones, taken 3 s after the first, hold on until 8 s.
		pickUpAll();
		EngineLoop.run(3f);
		pickUpAll();
		EngineLoop.run(3f);
		Assert.Equal(1.5f, character.localScale.x, 2);
		Assert.Equal(1.5f, speed.bonusSpeedModifier);
		Assert.Contains("2.0x", Play.texts());

		EngineLoop.run(2.5f);
		Assert.Equal(1f, character.localScale.x, 2);
		Assert.Equal(1f, speed.bonusSpeedModifier);
		Assert.DoesNotContain("2.0x", Play.texts());
		GameRun.noExceptions();
	}

	[Fact]
	public void frenzyStartsWhenTheBrokenPropsHealthReachesItsThresholdWhichThenGrows()
	{
		Play.round();
		// Props with a large health stand for the many that a player breaks in a round.
		Action<GameObject, int> breakWithHealth = (prop, health) =>
		{
			PropHealth propHealth = prop.GetComponent<PropHealth>();
			propHealth.maxHealth = health;
			propHealth.currentHealth = 1;
			Play.smash(prop);
		};

		breakWithHealth(Play.props("ob_filecabinet")[0], 1799);
		Assert.DoesNotContain("2.0x", Play.texts());
		breakWithHealth(Play.props("ob_plant")[0], 1);
		Assert.Contains("2.0x", Play.texts());

		EngineLoop.run(8.5f);
		Assert.DoesNotContain("2.0x", Play.texts());
		breakWithHealth(Play.props("ob_desk")[0], 1800);
		Assert.DoesNotContain("3.0x", Play.texts());
		breakWithHealth(Play.props("ob_desk")[0], 1800);
		Assert.Contains("3.0x", Play.texts());
		GameRun.noExceptions();
	}

	[Fact]
	public void scoreIsMultipliedByTheRoomAndTheFrenzyTogether()
	{
		Play.round();

		Play.smash(Play.door());
		EngineLoop.run(0.5f);
		Assert.Equal("500", Play.score());
		Assert.Contains("1.1x", Play.texts());

		Play.pickUp("Disco");
		Assert.Contains("2.2x", Play.texts());
		Play.reach<FrenzyWeaponCollideAttack>(Play.props("ob_filecabinet")[0]);
		EngineLoop.run(1f);
		Assert.Equal("830", Play.score());

		EngineLoop.run(8f);
		Assert.Contains("1.1x", Play.texts());
		GameRun.noExceptions();
	}
}
