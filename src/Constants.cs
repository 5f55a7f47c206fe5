/*
 * Holds the game's shared tuning values and text: unlock round thresholds, reward amounts, effect
 * multipliers, share and email strings, and the integer codes other modules switch on. Most values
 * are const, so string pieces are joined at compile time. A few are static readonly or plain
 * static arrays because they need a method call or an array instance.
 */
using UnityEngine;

public static class Constants
{
	// GAME IDENTITIES
	public const string GAME_APPID = "YOUR_APP_ID";
	/// <summary>
	/// Built from GAME_APPID at compile time, so changing the app id also changes this link and
	/// every string that embeds it, such as EMAIL_FRIEND_BODY.
	/// </summary>
	public const string GAME_ITUNES_WEB_URL = "http://itunes.apple.com/app/id" + GAME_APPID + "?mt=8";
	public const string GAME_APPSTORE_URL_SHORT = "http://bit.ly/WjnW2x";
	public const string GAME_NAME_FULL = "Smash the Office";
	public const string CHARACTER_NAME = "Steve";

	/// <summary>
	/// Round counts needed before each feature unlocks; all are set to 1.
	/// </summary>
	public const int SHOP_UNLOCKED_ROUND_REQUIREMENT = 1;
	public const int POWERUPS_UNLOCKED_ROUND_REQUIREMENT = 1;
	public const int COINS_UNLOCKED_ROUND_REQUIREMENT = 1;
	public const int ACHIEVEMENTS_UNLOCKED_ROUND_REQUIREMENT = 1;

	public const int DAILYREWARDS_UNLOCKED_ROUND_REQUIREMENT = 1;
	public const int VALVORIO_MENU_UNLOCKED_ROUND_REQUIREMENT = 1;

	// GUI
	public const string SHOP_TITLE = "UPGRADE?";
	public const string SHOP_TUTORIAL_TITLE = "USE COINS\nTO UPGRADE";
	public const string SCREENSHOT_FILENAME = "smashTheOfficeShot.png";

	public const int DAILY_REWARD_HOUR = 0;
	public const int NOTIFICATION_HOUR = 9;

	/// <summary>
	/// static readonly rather than const because ToUpper() must run when the type initialises. It
	/// yields the character name in capitals followed by the party text.
	/// </summary>
	public static readonly string NOTIFICATION_PARTYFRIDAY = CHARACTER_NAME.ToUpper() + "'S FRIDAY PARTY!";

	//REWARD AMOUNTS
	public const int FRIDAY_REWARD_AMOUNT = 1500;

	public const int VISIT_OUTSIDE_COIN_REWARD = 250;// coins for visiting video/appstore/youtube
	public const int REWARD_AMOUNT_FROM_AD = 25;
	/// <summary>
	/// One cost per entry, three entries; C# allows the trailing comma and it adds no element.
	/// </summary>
	public static int[] WEAPON_ACTIVATION_COST = new int[]
	{
		240,555,999,
	};

	// GAME EFFECTS
	public const float DEFAULT_MULTIPLIER = 1.0f;
	/// <summary>
	/// Frenzy doubles the default 1.0 multiplier; mega and epic combos give 2 and 3.
	/// </summary>
	public const float FRENZY_MULTIPLIER = 2.0f;
	public const float FRENZY_BUILDUP_TIMEOUT = 3.3f;
	public const float FRENZY_DURATION = 8.0f;
	public const float MULTIPLIER_NO_COMBO = 1.0f;
	public const float MULTIPLIER_MEGA_COMBO = 2.0f;
	public const float MULTIPLIER_EPIC_COMBO = 3.0f;

	// OTHER
	public const string MAX_RANKING_STRING = "9999+";

	public const string TWEET_HASHTAG = "#smashtheoffice";
	public const string TWEET_ACHIEVEMENT_START = "Woohoo! I'm ";
	public const string TWEET_ACHIEVEMENT_END = " in " + GAME_NAME_FULL + "! " +GAME_APPSTORE_URL_SHORT+" "+TWEET_HASHTAG;
	public const string TWEET_HIGHSCORE_START = "Woohoo! I scored ";
	public const string TWEET_HIGHSCORE_END = " in " + GAME_NAME_FULL + "! Can you beat that? "+GAME_APPSTORE_URL_SHORT+" " + TWEET_HASHTAG;
	
	public const string EMAIL_FEEDBACK_ADDRESS	= "smashtheoffice@mail.example";
	public const string EMAIL_FEEDBACK_TITLE	= "Dear Steve";
	public const string EMAIL_FEEDBACK_BODY		= "";
	
	public const string EMAIL_NOT_SETUP_ERROR_TITLE		= "Wham!";
	public const string EMAIL_NOT_SETUP_ERROR_MESSAGE	= "Please set up your email account";
	public const string EMAIL_NOT_SETUP_ERROR_ACCEPT	= "Okay";
	
	public const string EMAIL_FRIEND_TITLE = "Meet you at Smash the Office leader boards?";
	public const string EMAIL_FRIEND_BODY = 
	"Are you ready for a little Smash the Office competition?\n\n" +
	"It takes only one minute play and it's free to download!\n\n"+
	GAME_ITUNES_WEB_URL+"\n\n" +
	"In "+GAME_NAME_FULL+" you get to vent your rage by smashing the office with various weapons.\nFor iPhone and iPad.";

		
	public const string REWARD_MESSAGE_APPSTORE = "THANKS FOR VISITING";
	public const string REWARD_MESSAGE_EMAIL = "THANKS!";
	public const string REWARD_MESSAGE_YOUTUBE = "THANKS FOR VISITING";
	
	public static readonly string[] TUTORIALTEXT = new string[] {"SMASH STUFF"};
	
	public const string COUNTDOWN_START_TEXT = "SMASH THE OFFICE";
	public const string COUNTDOWN_GAME_LENGTH_TEXT = "1 MINUTE";
	public const string COUNTDOWN_FINISHING_TEXT = "GET ANGRY";
	
	// Positions
	public static readonly Vector3 RIGHT_WING_TEXT_POSITION = new Vector3(290,-15,0);
	
	// Menu texts
	public const string SYMBOLS_LARGE = "A B C D E F G H I J K L\n\nM N O P Q R S T U V W X Y Z\n\n1 2 3 4 5 6 7 8 9 0 . , - $\n\n: ! ? + *";
	public const string LEADER_BOARD_ROW_TEXT_END = "FRIENDS, ALLTIME";
	public const string BUZZ_TAGLINE_NRG = "FASTER ACTION";
	public const string BUZZ_TAGLINE_XPL = "EXPLOSIVE DESTRUCTION";
	public const string BUZZ_TAGLINE_LCK = "LUCKY MOMENTS";
	
	// Daily rewards
	public static int[] DAILY_REWARD_AMOUNTS = new int[] { 100,150,200,250,300,350,400,450,500,550,600,650,700 };
	
	// Fanfare setups
	public const int FANFARE_INT_COINS = 3;
	/// <summary>
	/// FanfareModule keeps the largest FanfareParameter it receives and matches it against these
	/// two codes. A highscore (5) therefore wins over coins (3) in the same round, and any other
	/// value shows no fanfare.
	/// </summary>
	public const int FANFARE_INT_HIGHSCORE = 5;
	public const int RICH_VALUE = 125;
	
	// Screen locations
	public const int SCREEN_INT_MAIN = 0;
	public const int SCREEN_INT_ACHIEVEMENTS = -1;
	public const int SCREEN_INT_LEADERBOARDS = 1;
	
	// Effect text priorities
	public const int EFFECT_PRIORITY_DEFAULT = 1;
	/// <summary>
	/// EffectTextModule appends default-priority texts to its queue, while a higher priority
	/// replaces the queue; its handleEvent decides which raised texts survive.
	/// </summary>
	public const int EFFECT_PRIORITY_COMBO = 2;
	public const int EFFECT_PRIORITY_POWERUP = 3;

	public const int TUTORIAL_FIRST = 1;
}
