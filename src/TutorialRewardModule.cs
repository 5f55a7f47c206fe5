using UnityEngine;

/// <summary>
/// Pays a one-time reward for the finished tutorial, through a menu notification.
/// </summary>
public class TutorialRewardModule : AbstractModule
{
	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.TutorialDone:
			if(SaveManager.loadValueBool(DataKeys.TUTORIALS_COMPLETE_REWARDED))
			{
				return;
			}

			SaveManager.saveValue(DataKeys.TUTORIALS_COMPLETE_REWARDED, true);
			string text = string.Format("Tutorial done\n${0} bonus", Achievement.ACHIEVEMENT_COIN_REWARD);
			Lantalin.dispatchEvent(new NotificationPEventObject(PEvent.SendNotification, text, false, rewardNotificationShownCallback));
			break;
		}
	}

	private void rewardNotificationShownCallback()
	{
		Lantalin.dispatchEvent(new CoinPEventObject(PEvent.CoinsReceived, Achievement.ACHIEVEMENT_COIN_REWARD, false, false));
		T3D.instantiate("CoinRain");
	}
}
