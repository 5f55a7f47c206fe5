/*
 * Turns T2DContainer screen switching on and off around the menu, and tweens to the main,
 * achievements or leaderboards screen on button events. Switching is enabled only once RoundCount
 * is at least 2: one second after EnterMenu, or, when a fanfare was announced, at once on
 * FanfareOver. ExitMenu disables it and clears the fanfare flag.
 */
using UnityEngine;
using System.Collections;

public class ScreenSelectorModule : AbstractModule {
    
    /// <summary>
    /// Set by PrepareFanfare and cleared only on ExitMenu, so it stays set through the fanfare
    /// until the menu is left.
    /// </summary>
    private bool prepareFanfare;

    public void Awake()
    {
        base.Awake();
    }

    public override void handleEvent(PEventObject _thisEvent)
    {
        switch(_thisEvent.m_event)
        {
            // MENU
            case PEvent.ExitMenu:
                prepareFanfare = false;
                StopAllCoroutines();
                T2DContainer.Disable();
                break;

            // MENU
            case PEvent.EnterMenu:
                if(!prepareFanfare && SaveManager.loadValueInt("RoundCount") >= 2)
                {
                    // Stopping first leaves a single pending enable.
                    StopAllCoroutines();
                    StartCoroutine("enableContainer");
                }
                break;

            // FANFARE / SCREENSHAKE
            case PEvent.FanfareOver:
                if(SaveManager.loadValueInt("RoundCount") >= 2)
                {
                    StopAllCoroutines();
                    T2DContainer.Enable();
                }
                break;

            case PEvent.PrepareFanfare:
                prepareFanfare = true;
                break;
            
            // GLOBAL 
            case PEvent.BackFromAchievementScreen:
            case PEvent.BackFromLeaderBoardScreen:
                T2DContainer.ExplicitTweenToScreen(Constants.SCREEN_INT_MAIN);
                break;
            
            // GLOBAL 
            case PEvent.AchievementsScreenButtonPress:
                T2DContainer.ExplicitTweenToScreen(Constants.SCREEN_INT_ACHIEVEMENTS);
                break;
            
            // GLOBAL 
            case PEvent.LeaderboardsScreenButtonPress:
                T2DContainer.ExplicitTweenToScreen(Constants.SCREEN_INT_LEADERBOARDS);
                break;
        }
    }

    private IEnumerator enableContainer()
    {
        yield return new WaitForSeconds(1f);
        T2DContainer.Enable();
    }
}
