/*
 * Shows a splash sprite when the splash state is entered, then moves on. On the first run
 * (RoundCount 0) it goes straight into a game with powerups and coins enabled; otherwise it goes
 * to the menu. The camera clears to a solid colour while the splash is up and switches to
 * depth-only clearing on ExitSplash.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// GAME_SPLASH module.
/// Some kind of splash page before the game...
/// </summary>
public class SplashModule : AbstractModule {
    private SpriteEngine spriteEngine;

	//==================================================
	// CLASS
	//==================================================

    public void Start()
    {
        Camera.mainCamera.clearFlags = CameraClearFlags.Color;
        spriteEngine = T2D.spriteEngine;
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch(thisEvent.m_event)
        {
            case PEvent.EnterSplash:
                Camera.mainCamera.clearFlags = CameraClearFlags.Color;
                StartCoroutine("splashAnimation");
                break;

            case PEvent.ExitSplash:
                Camera.mainCamera.clearFlags = CameraClearFlags.Depth;
                break;
        }
    }

	//==================================================
	// METHODS
	//==================================================
    private void runFirstTimeGame()
    {
        PowerupSpawner.powerupsEnabled = true;
        CoinSpawner.setCoinsAllowed(true);
        Lantalin.instance.changeStateTo(LantalinState.Game);
    }

    private IEnumerator splashAnimation()
    {
        yield return new WaitForSeconds(0.2f);
        // Frame 12 appears 0.2 s after entry, holds for 2.5 s, then scales from one to zero over
        // 0.3 s. The sprite is removed 0.5 s after the tween starts, so the tween has finished
        // first.
        int animateFrameId = spriteEngine.addSprite(Vector3.zero, T2DSpriteFrames.getFrame(12));
        yield return new WaitForSeconds(2.5f);
        spriteEngine.addTweenToSprite(animateFrameId, TweenProperty.scale, TweenStyle.in_quad, Vector3.one, Vector3.zero, 0.3f, 0f);
        yield return new WaitForSeconds(0.5f);
        spriteEngine.removeTweens(animateFrameId);
        spriteEngine.removeSprite(animateFrameId);
        if(SaveManager.loadValueInt("RoundCount") == 0)
        {
            runFirstTimeGame();
        } else
        {
            Lantalin.instance.changeStateTo(LantalinState.Menu);
        }
    }
}
