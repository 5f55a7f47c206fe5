using UnityEngine;

/// <summary>
/// Pays a one-time reward for the played tutorial, through a menu notification; it is queued in
/// the menu, at most once a launch, until its notification has shown.
/// </summary>
public class TutorialRewardModule : AbstractModule
{
	private bool rewardQueued;

	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.EnterMenu:
			if(rewardQueued || SaveManager.loadValueInt(DataKeys.ROUND_COUNT) < 1 || SaveManager.loadValueBool(DataKeys.TUTORIALS_COMPLETE_REWARDED))
			{
				return;
			}

			rewardQueued = true;
			string text = string.Format("Tutorial done\n${0} bonus", Achievement.ACHIEVEMENT_COIN_REWARD);
			Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, text, false, rewardNotificationShownCallback));
			break;
		}
	}

	private void rewardNotificationShownCallback()
	{
		SaveManager.saveValue(DataKeys.TUTORIALS_COMPLETE_REWARDED, true);
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, Achievement.ACHIEVEMENT_COIN_REWARD, false, false));
		T3D.instantiate("CoinRain");
	}
}
