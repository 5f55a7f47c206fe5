/*
 * Exercises the 2D UI layer directly. The tests build strings and buttons on the menu scene, drive
 * tweens, drags and events, then read sprite and entity data out of the engine's arrays. A
 * string's glyphs are told apart from its anchor by their parent index, which stringId reads from
 * a private T2DString field.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class UiTests
{
	/// <summary>
	/// The returned ID indexes the glyph sprite array and is also the parent value of the string's
	/// glyphs.
	/// </summary>
	static int stringId(T2DString _string)
	{
		return (int)typeof(T2DString).GetField("stringID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(_string);
	}

	static Sprite[] glyphSprites
	{
		get { return T2D.fontEngine.m_spriteEngine.m_sprites; }
	}

	[Fact]
	public void aButtonSendsItsEventOnlyWhenTheTouchIsReleasedInsideIt()
	{
		GameRun.toMenu();
		GameRun.tap("T2DDiscButton");
		EngineLoop.run(5f);

		// This drag starts on the point tapped below but is released elsewhere, and it must leave
		// the state at Shop; a tap at that point then reaches the menu.
		Program.drag(47, 320, 300, 500);
		EngineLoop.run(1f);
		Assert.Equal(LantalinState.Shop, Lantalin.instance.state);

		GameRun.tap(47, 320);
		EngineLoop.run(1f);
		Assert.Equal(LantalinState.Menu, Lantalin.instance.state);
		GameRun.noExceptions();
	}

	[Fact]
	public void aStringsGlyphsFollowATweenOfItsAnchor()
	{
		GameRun.toMenu();
		T2DString text = T2DString.createString<T2DString>("AB\nC", Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER);
		int anchor = stringId(text);
		// Glyphs are the alive sprites parented to the anchor. For AB\nC there are three, since
		// the line break adds none.
		int[] glyphs = Enumerable.Range(0, glyphSprites.Length).Where(i => glyphSprites[i].alive && glyphSprites[i].parent == anchor).ToArray();
		Assert.Equal(3, glyphs.Length);
		Vector3[] offsets = glyphs.Select(i => glyphSprites[i].globalPos).ToArray();
		// B lies right of A and C lies below it, so the newline started a second row.
		Assert.True(offsets[1].x > offsets[0].x && offsets[2].y < offsets[0].y);

		// Halfway through a 1 s linear tween from zero to (100, 50), x should be near 50; the
		// range from 40 to 60 allows for frame steps.
		text.tweenPosition(TweenStyle.linear, Vector3.zero, new Vector3(100f, 50f, 0f), 1f);
		EngineLoop.run(0.5f);
		Vector3 moved = glyphSprites[anchor].globalPos;
		Assert.InRange(moved.x, 40f, 60f);
		for(int i = 0; i < glyphs.Length; i++)
		{
			// Offsets were taken while the anchor sat at zero, so each glyph must now equal its
			// offset plus the anchor's new position.
			Assert.Equal(offsets[i] + moved, glyphSprites[glyphs[i]].globalPos);
		}
		GameRun.noExceptions();
	}

	[Fact]
	public void aButtonBouncedOutShrinksToNothing()
	{
		GameRun.toMenu();
		T2DDiscButton disc = (T2DDiscButton)Object.FindObjectOfType(typeof(T2DDiscButton));
		disc.tweenOutBounce();
		EngineLoop.run(0.5f);
		// Half a second into the bounce-out, the disc's entity scale must be exactly zero.
		Assert.Equal(0f, T2D.entityEngine.m_entities[disc.entityId].visualData.scale);
	}

	[Fact]
	public void aScreenFlashDrawsTheBackdropFrame()
	{
		GameRun.toMenu();
		Lantalin.dispatchEvent(new PEventObject(PEvent.PreScreenShotEffects));
		// The flash is taken to be the alive sprite with sort value 3000.
		Sprite flash = T2D.spriteEngine.m_sprites.First(s => s.alive && s.sortValue == 3000);
		Assert.Equal(T2DSpriteFrames.getFrame(T2DSpriteFrames.BackgroundSolid), flash.frame);
	}

	[Fact]
	public void aLinearListenerFollowsTheSwipeContainer()
	{
		GameRun.toMenu();
		T2DContainer.Enable();
		T2DString plain = T2DString.createString<T2DString>("A", Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER);
		T2DString linear = T2DString.createString<T2DString>("B", Vector3.zero, 1f, FAlign.CENTER, FAlign.CENTER);
		T2DContainer.registerContainerListener(plain);
		T2DContainer.registerLinearContainerListener(linear);
		// A leftward drag of 600 moves the swipe container. The plain listener must leave x 0, and
		// the linear one must end at the same position.
		Program.drag(800, 320, 200, 320);
		EngineLoop.run(1f);
		Assert.NotEqual(0f, glyphSprites[stringId(plain)].globalPos.x);
		Assert.Equal(glyphSprites[stringId(plain)].globalPos, glyphSprites[stringId(linear)].globalPos);
	}

	[Fact]
	public void fadingThroughStringsFadesTheOldTextOutBeforeTheNext()
	{
		GameRun.toMenu();
		T2DString text = T2DString.createString<T2DString>("level", new Vector3(0f, -200f, 0f), 1f, FAlign.CENTER, FAlign.CENTER);
		text.fadeThroughStrings(new string[] { "up", "noob" });
		// At 2 s neither new text is on screen; by 2.8 s the last one, noob, is shown.
		EngineLoop.run(2f);
		Assert.DoesNotContain("\"up\"", GameRun.screen());
		Assert.DoesNotContain("\"noob\"", GameRun.screen());
		EngineLoop.run(0.8f);
		Assert.Contains("\"noob\"", GameRun.screen());
	}

	[Fact]
	public void aPulseIsRemovedWithItsGlyphsWhenItsTweenEnds()
	{
		GameRun.toMenu();
		T2DString text = T2DString.createString<T2DString>("ROOM 2", Vector3.zero, 0.8f, FAlign.CENTER, FAlign.TOP);
		int alive = glyphSprites.Count(s => s.alive);
		text.pulseOut(1, 0.25f, "ROOM 2", Vector3.zero);
		// One frame after the pulse starts, six more glyphs are alive, one per character of ROOM
		// 2. After 0.5 s the count is back to where it was.
		EngineLoop.frame();
		Assert.Equal(alive + 6, glyphSprites.Count(s => s.alive));

		EngineLoop.run(0.5f);
		Assert.Equal(alive, glyphSprites.Count(s => s.alive));
		GameRun.noExceptions();
	}
}
