// Stand-in for the Amazon GameCircle plug-in (AGS*): a sign-in service that is never ready on this device.
using System;
using System.Collections.Generic;

public static class AGSClient
{
	public static event Action ServiceReadyEvent;
	public static event Action<string> ServiceNotReadyEvent;

	/// <summary>
	/// Always reports not ready, inside this call; the real client connects to the Amazon service
	/// and may report ready.
	/// </summary>
	public static void Init(bool supportsLeaderboards, bool supportsAchievements, bool supportsWhispersync)
	{
		if(ServiceNotReadyEvent != null) {
			ServiceNotReadyEvent("GameCircle is not available on this device");
		}
	}
}

public static class AGSProfilesClient
{
	public static event Action<AGSProfile> PlayerAliasReceivedEvent;
	public static event Action<string> PlayerAliasFailedEvent;

	/// <summary>
	/// Does nothing and raises neither alias event, unlike the real client.
	/// </summary>
	public static void RequestLocalPlayerProfile()
	{
	}
}

public class AGSProfile
{
	public string alias;
}

public static class AGSLeaderboardsClient
{
	public static event Action<string, string> SubmitScoreFailedEvent;
	public static event Action<string> SubmitScoreSucceededEvent;
	public static event Action<List<AGSLeaderboard>> RequestLeaderboardsSucceededEvent;
	public static event Action<string> RequestLeaderboardsFailedEvent;

	public static void SubmitScore(string leaderboardId, long score)
	{
	}

	public static void RequestLeaderboards()
	{
	}
}

public class AGSLeaderboard
{
}

public static class AGSAchievementsClient
{
	public static event Action<string> UpdateAchievementSucceededEvent;
	public static event Action<string, string> UpdateAchievementFailedEvent;
	public static event Action<List<AGSAchievement>> RequestAchievementsSucceededEvent;
	public static event Action<string> RequestAchievementsFailedEvent;

	public static void UpdateAchievementProgress(string achievementId, float progress)
	{
	}

	public static void ShowAchievementsOverlay()
	{
	}
}

public class AGSAchievement
{
	public string id;
	public float progress;
	public int pointValue;

	/// <summary>
	/// Progress is a percentage; 100 completes the achievement.
	/// </summary>
	public bool isCompleted()
	{
		return progress >= 100f;
	}
}
