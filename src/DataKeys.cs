/// <summary>
/// Holds the string keys under which the game's saved values are stored and read, plus the
/// leaderboard and achievement IDs built from the bundle id. Three typed arrays sort the copyable
/// keys by whether they hold int, string or bool values, so a routine walking them can read and
/// write each key with the matching type. ALL_STORED_DATA_KEYS lists the stored keys in one place.
/// Every key and ID is a compile-time constant, so the static arrays can list them in any order.
/// </summary>
public static class DataKeys 
{
	/// <summary>
	/// Private; other code reaches it only through BUNDLE_ID_PREFIX, which adds the trailing dot.
	/// </summary>
	private const string BUNDLE_ID = "valvorio.smashtheoffice";

	/// <summary>
	/// Built once in the static initializer. Each achievement entry joins the prefix with a
	/// three-digit number, running from 001 to 013; for example ACHIEVEMENT_ID_COMMON_PREFIX +
	/// "001" becomes "valvorio.smashtheoffice.achievement001". Keys declared below but not listed
	/// here, such as POWERUP_TEST_INT, HAS_GAME_CENTER_USER, LAST_SEEN_PLAYER and the weapon level
	/// keys, are left out of anything that walks this array, so a new key must be added here by
	/// hand.
	/// </summary>
	public static readonly string[] ALL_STORED_DATA_KEYS = new string[]{

		LAST_RANK_AWARDED_AT_SCORE , HIGHSCORE , COINS , AUDIO_MUTED , LAST_GAME_SCORE , LAST_GAME_COINS ,
		LAST_GAME_BUZZ , ROUND_COUNT , ALL_TIME_SCORE_TOTAL , TOTAL_LINES , TOTAL_LOOPS , TOTAL_EPIC_LINES ,
		TOTAL_EPIC_LOOPS , TOTAL_COINS_COLLECTED , EVER_EXITED_OR_MINIMIZED , APPSTORE_VISITED , EMAIL_VISITED ,
		YOUTUBE_VISITED , SETTINGS_VISITED , NEWSLETTER_VISITED , VANILLA_HIGHSCORE ,
		ENERGY_HIGHSCORE , ENERGY_HIGHSCORE2 , ENERGY_HIGHSCORE3 , EXPLOSION_HIGHSCORE , EXPLOSION_HIGHSCORE2 ,
		EXPLOSION_HIGHSCORE3 , LUCK_HIGHSCORE , LUCK_HIGHSCORE2 , LUCK_HIGHSCORE3 , LAST_VISIT_TIME , 
		EARLIEST_REWARDABLE_RETURN_TIME , 
		EARLIEST_POWERUP_TIME , CONSECUTIVE_DAYS_PLAYED , COMPLETED_ACHIEVEMENTS_COUNT , POWERUP ,
		ALL_POWERUPS_UNLOCKED , GAMECENTER_AUTHENTICATION_DISABLED , REWARDED_INVITE_FRIENDS , COIN_DOUBLER_ENABLED ,
		GAMECENTER_AUTHENTICATION_DISABLED , ICLOUD_DATA_LOADED , REWARDED_INVITE_FRIENDS , ALL_POWERUPS_UNLOCKED , LAST_GAME_BUZZ ,
		MORE_GAMES_REWARDED , VISITED_ON_MONDAY , VISITED_ON_TUESDAY , VISITED_ON_WEDNESDAY ,
		VISITED_ON_THURSDAY , VISITED_ON_FRIDAY , VISITED_ON_SATURDAY , VISITED_ON_SUNDAY , TUTORIALS_COMPLETE_REWARDED ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "001" , ACHIEVEMENT_ID_COMMON_PREFIX + "002" , ACHIEVEMENT_ID_COMMON_PREFIX + "003" , ACHIEVEMENT_ID_COMMON_PREFIX + "004" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "005" , ACHIEVEMENT_ID_COMMON_PREFIX + "006" , ACHIEVEMENT_ID_COMMON_PREFIX + "007" , ACHIEVEMENT_ID_COMMON_PREFIX + "008" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "009" , ACHIEVEMENT_ID_COMMON_PREFIX + "010" , ACHIEVEMENT_ID_COMMON_PREFIX + "011" , ACHIEVEMENT_ID_COMMON_PREFIX + "012" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "013"
		};

	/// <summary>
	/// Keys whose values are ints. The readonly modifier only stops the array reference from being
	/// replaced; its elements can still be overwritten at run time. Keys in ALL_STORED_DATA_KEYS
	/// that appear in none of the three typed lists, such as LAST_RANK_AWARDED_AT_SCORE,
	/// CONSECUTIVE_DAYS_PLAYED and EARLIEST_POWERUP_TIME, are not reached through these lists.
	/// </summary>
	public static readonly string[] INT_DATA_KEYS_THAT_SHOULD_BE_COPIED = new string[]{

		HIGHSCORE , COINS , LAST_GAME_SCORE , LAST_GAME_COINS , LAST_GAME_BUZZ , ROUND_COUNT , 
		ALL_TIME_SCORE_TOTAL , TOTAL_LINES , TOTAL_LOOPS , TOTAL_EPIC_LINES , TOTAL_EPIC_LOOPS , TOTAL_COINS_COLLECTED , 
		VANILLA_HIGHSCORE , ENERGY_HIGHSCORE , ENERGY_HIGHSCORE2 , ENERGY_HIGHSCORE3 , EXPLOSION_HIGHSCORE ,
		EXPLOSION_HIGHSCORE2 , EXPLOSION_HIGHSCORE3 , LUCK_HIGHSCORE , LUCK_HIGHSCORE2 , LUCK_HIGHSCORE3 , POWERUP,
		LAST_GAME_BUZZ,
	};

	/// <summary>
	/// Keys whose values are stored as strings: the two visit times and the 13 achievement keys,
	/// which match the achievement entries of ALL_STORED_DATA_KEYS one for one.
	/// </summary>
	public static readonly string[] STRING_DATA_KEYS_THAT_SHOULD_BE_COPIED = new string[]{
		LAST_VISIT_TIME , EARLIEST_REWARDABLE_RETURN_TIME, ACHIEVEMENT_ID_COMMON_PREFIX + "001" , ACHIEVEMENT_ID_COMMON_PREFIX + "002" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "003" , ACHIEVEMENT_ID_COMMON_PREFIX + "004" , ACHIEVEMENT_ID_COMMON_PREFIX + "005" , ACHIEVEMENT_ID_COMMON_PREFIX + "006" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "007" , ACHIEVEMENT_ID_COMMON_PREFIX + "008" , ACHIEVEMENT_ID_COMMON_PREFIX + "009" , ACHIEVEMENT_ID_COMMON_PREFIX + "010" ,
		ACHIEVEMENT_ID_COMMON_PREFIX + "011" , ACHIEVEMENT_ID_COMMON_PREFIX + "012" , ACHIEVEMENT_ID_COMMON_PREFIX + "013"
		};

	/// <summary>
	/// Keys whose values are bools, such as the audio mute flag and the seven per-weekday visit
	/// flags.
	/// </summary>
	public static readonly string[] BOOL_DATA_KEYS_THAT_SHOULD_BE_COPIED = new string[]{

		AUDIO_MUTED , EMAIL_VISITED , SETTINGS_VISITED , NEWSLETTER_VISITED , ALL_POWERUPS_UNLOCKED , REWARDED_INVITE_FRIENDS , 
		COIN_DOUBLER_ENABLED , GAMECENTER_AUTHENTICATION_DISABLED , ICLOUD_DATA_LOADED , REWARDED_INVITE_FRIENDS , ALL_POWERUPS_UNLOCKED , 
		MORE_GAMES_REWARDED , VISITED_ON_MONDAY , VISITED_ON_TUESDAY , VISITED_ON_WEDNESDAY , VISITED_ON_THURSDAY , VISITED_ON_FRIDAY , VISITED_ON_SATURDAY , 
		VISITED_ON_SUNDAY , TUTORIALS_COMPLETE_REWARDED
		};

	/// <summary>
	/// Consts may use BUNDLE_ID_PREFIX before its declaration because C# resolves them at compile
	/// time. For example, this is "valvorio.smashtheoffice.leaderboard003".
	/// </summary>
	public const string LEADERBOARD_ID_ENERGY = BUNDLE_ID_PREFIX + "leaderboard003"; 
	public const string LEADERBOARD_ID_EXPLOSION = BUNDLE_ID_PREFIX + "leaderboard004"; 
	public const string LEADERBOARD_ID_LUCK = BUNDLE_ID_PREFIX + "leaderboard005"; 
	/// <summary>
	/// The leaderboard suffixes run from 002 to 005, with vanilla on 002; they are written out by
	/// hand, so each must stay unique.
	/// </summary>
	public const string LEADERBOARD_ID_VANILLA = BUNDLE_ID_PREFIX + "leaderboard002"; 

	/// <summary>
	/// Resolves to "valvorio.smashtheoffice.achievement"; the arrays above append "001" to "013" to
	/// it.
	/// </summary>
	public const string ACHIEVEMENT_ID_COMMON_PREFIX = BUNDLE_ID_PREFIX + "achievement";

	/// <summary>
	/// Because BUNDLE_ID is folded in here, changing the bundle id changes every leaderboard and
	/// achievement ID, and with them the achievement keys that saved values sit under.
	/// </summary>
	public const string BUNDLE_ID_PREFIX = BUNDLE_ID + ".";

	/// <summary>
	/// The stored string, not the constant's name, is what the save data is keyed by, and the two
	/// often differ, as with LAST_VISIT_TIME being "LastRewardTime". Changing a string here makes
	/// values saved under the old string unreachable.
	/// </summary>
	public const string LAST_RANK_AWARDED_AT_SCORE = "LastRankUpScore";

	public const string HIGHSCORE = "HighScore";

	public const string VANILLA_HIGHSCORE = "VanillaHigh";

	/// <summary>
	/// Each mode keeps three high-score slots: the plain key and the keys ending in 2 and 3.
	/// </summary>
	public const string ENERGY_HIGHSCORE = "NRGHigh";
	public const string ENERGY_HIGHSCORE2 = "NRGHigh2";
	public const string ENERGY_HIGHSCORE3 = "NRGHigh3";

	public const string EXPLOSION_HIGHSCORE = "XPLHigh";
	public const string EXPLOSION_HIGHSCORE2 = "XPLHigh2";
	public const string EXPLOSION_HIGHSCORE3 = "XPLHigh3";

	public const string LUCK_HIGHSCORE = "LCKHigh";
	public const string LUCK_HIGHSCORE2 = "LCKHigh2";
	public const string LUCK_HIGHSCORE3 = "LCKHigh3";

	public const string COINS = "Coins";

	public const string AUDIO_MUTED = "AudioMute";

	public const string LAST_GAME_SCORE = "LastScore";

	public const string LAST_GAME_COINS = "LastCoins";
	public const string ROUND_COUNT = "RoundCount";
	public const string ALL_TIME_SCORE_TOTAL = "allTimeScoreTotal";

	public const string TOTAL_LINES = "TotalLines";
	public const string TOTAL_LOOPS = "TotalLoops";

	public const string TOTAL_EPIC_LINES = "TotalEpicLines";
	public const string TOTAL_EPIC_LOOPS = "TotalEpicLoops";
	public const string TOTAL_COINS_COLLECTED = "TotalCoins";
	
	public const string EVER_EXITED_OR_MINIMIZED = "GameInterrupted";
	
	public const string APPSTORE_VISITED = "AppStoreVisited";
	public const string EMAIL_VISITED = "EmailVisited";
	public const string YOUTUBE_VISITED = "YoutubeVisited";
	public const string SETTINGS_VISITED = "SettingsVisited";
	public const string NEWSLETTER_VISITED = "NewsletterVisited";
	
	public const string LAST_VISIT_TIME = "LastRewardTime";
	public const string EARLIEST_REWARDABLE_RETURN_TIME = "NextRewardTime";
	public const string EARLIEST_POWERUP_TIME = "EarliestPowerupTime";
	
	public const string CONSECUTIVE_DAYS_PLAYED = "DaysInARow";
	
	public const string COMPLETED_ACHIEVEMENTS_COUNT = "CompletedAchievementsCount";
	
	public const string POWERUP = "Powerup";
	public const string POWERUP_TEST_INT = "PowerupTestInteger";
	
	public const string GAMECENTER_AUTHENTICATION_DISABLED = "GcAuthenticate";
	
	public const string VISITED_ON_MONDAY = "VisitedOnMonday";
	public const string VISITED_ON_TUESDAY = "VisitedOnTuesday";
	public const string VISITED_ON_WEDNESDAY = "VisitedOnWednesday";
	public const string VISITED_ON_THURSDAY = "VisitedOnThursday";
	public const string VISITED_ON_FRIDAY = "VisitedOnFriday";
	public const string VISITED_ON_SATURDAY = "VisitedOnSaturday";
	public const string VISITED_ON_SUNDAY = "VisitedOnSunday";

	public const string ICLOUD_DATA_LOADED = "iCloudDataReady";

	public const string REWARDED_INVITE_FRIENDS = "InviteFriends";

	public const string TUTORIALS_COMPLETE_REWARDED = "TutorialsRewarder";

	public const string ALL_POWERUPS_UNLOCKED = "AllPowerUpsUnlocked";

	public const string HAS_GAME_CENTER_USER = "hasgamecenterUser";

	public const string LAST_GAME_BUZZ = "lastPowerUp";

	public const string COIN_DOUBLER_ENABLED = "Coindoubler";

	public const string MORE_GAMES_REWARDED = "RewarderMoreGames";

	public const string GAMECENTER_AUTHENTICATION_REPORTED = "LastAuthVer";

	public const string LAST_SEEN_PLAYER = "LastPlayer";


	//unlocked weapons
	public const string SELECTED_WEAPON 	= "WeaponLevels";
	public const string SELECTED_WEAPON_NAME 	= "WeaponName";

	public const string SHOE_LEVEL			= "ShoeLevel";
	public const string TIME_LEVEL			= "TimeLevel";
	public const string DIAMOND_LEVEL		= "DLevel";
	public const string DOUBLEPOINTS_LEVEL	= "DPLevel";
	public const string COFFEE_POT_LEVEL	= "CPLevel";
	public const string DISCO_LEVEL 		= "DILevel";
	public const string FREE_LEVEL			= "FLevel";
	public const string WEAPON_UNLOCKED_LEVEL	= "WeaponUnlockLevels";

	public const string PLAYED_WEAPON	= "everPlayedWeapons";
	public const string SHOULD_SHOW_STARTUP_AD = "showStartUpAdd";
}
