/*
 * A static lookup of rectangles in a shared sprite sheet: setFrames stores a T2DSpriteFrame under
 * each integer id declared below, and getFrame reads it back by id. The ids run from 1 to 69, and
 * setFrames assigns each exactly once. So slot 0 and slots 70 to 99 of the hundred-entry array
 * keep the default frame. setFrames must run before any getFrame whose result should be filled in.
 */
using UnityEngine;

public static class T2DSpriteFrames{

	//UPDATE THIS NUMBER WHEN ADDING NEW SPRITES
	public static T2DSpriteFrame[] m_frames = new T2DSpriteFrame[100];
	
	
	/// <summary>
	/// Writes directly into the array. An id outside 0 to 99 throws IndexOutOfRangeException, and a
	/// repeated id replaces the earlier frame without warning.
	/// </summary>
	public static void setFrame(int _id,T2DSpriteFrame _frame){
		m_frames[_id] = _frame;
	}
	
	/// <summary>
	/// Returns a copy, since T2DSpriteFrame is a struct; an id never set returns zero in every
	/// number field and false for both flips.
	/// </summary>
	public static T2DSpriteFrame getFrame(int _frame){
		return m_frames[_frame];
	}
	
	/// <summary>
	/// Groups are set in a different order from the id declarations, which does not matter because
	/// each call names its id. Calling setFrames again rewrites the same values.
	/// </summary>
	public static void setFrames(){
		
		
		// BUZZ BUY BUTTONS ////
		setFrame(BuzzBuyButtonSelected, 						new T2DSpriteFrame(1024,1260,200,86));
		// The four numbered buy buttons tile a two-by-two grid of 200 by 86 rectangles at x 1024
		// or 1233 and y 1071 or 1166, with BuzzBuyButtonSelected below them at y 1260.
		setFrame(BuzzBuyButton1, 								new T2DSpriteFrame(1024,1071,200,86));
		setFrame(BuzzBuyButton2, 								new T2DSpriteFrame(1233,1071,200,86));
		setFrame(BuzzBuyButton3, 								new T2DSpriteFrame(1024,1166,200,86));
		setFrame(BuzzBuyButton4, 								new T2DSpriteFrame(1233,1166,200,86));
		// The three coin buttons share one row at y 1356, each 110 by 83, at x 1025, 1145 and
		// 1267.
		setFrame(buyCoinsButton1, 								new T2DSpriteFrame(1025,1356,110,83));
		setFrame(buyCoinsButton2, 								new T2DSpriteFrame(1145,1356,110,83));
		setFrame(buyCoinsButton3,								new T2DSpriteFrame(1267,1356,110,83));
		setFrame(OpenStoreKit,									new T2DSpriteFrame(137,656,68,68));
		setFrame(ButtonSoundOn,									new T2DSpriteFrame(278,929,105,105));
		setFrame(ButtonSoundOff,								new T2DSpriteFrame(384,929,105,105));
		setFrame(ButtonSettings,								new T2DSpriteFrame(278,1035,105,105));
		
		// social media buttons //
		setFrame(VisitFacebook,									new T2DSpriteFrame(1024,922,381,102));
		setFrame(VisitAppstore,									new T2DSpriteFrame(1024,1024,381,102));
		// VisitYoutube, VisitEmail and VisitPromo reuse VisitFacebook's rectangle exactly, so all
		// four draw the same region; only VisitAppstore differs, at y 1024.
		setFrame(VisitYoutube,									new T2DSpriteFrame(1024,922,381,102));
		setFrame(VisitEmail,									new T2DSpriteFrame(1024,922,381,102));
		setFrame(VisitPromo,									new T2DSpriteFrame(1024,922,381,102));
		
		//TITLE DISC SPRITES ////
		setFrame(DiscBackground,								new T2DSpriteFrame(1024,656,390,160));
		setFrame(DiscOrnament,									new T2DSpriteFrame(23,67,497,511));
		setFrame(DiscWingLeft,									new T2DSpriteFrame(1100,1152,420,252));
		setFrame(DiscWingRight,									new T2DSpriteFrame(1638,1152,394,252));
		setFrame(DiscButtonLeaderboards,						new T2DSpriteFrame(1700,711,140,66));
		setFrame(DiscButtonAchievements,						new T2DSpriteFrame(1542,669,133,110));
		
		//STICKER SPRITES ////
		setFrame(StickerHighscore,								new T2DSpriteFrame(278,802,105,105));
		setFrame(StickerSale25, 								new T2DSpriteFrame(639,922,127,103));
		setFrame(StickerSale50, 								new T2DSpriteFrame(512,922,127,103));
		// NotificationCenter has zero width and height.
		setFrame(NotificationCenter, 							new T2DSpriteFrame(1370,360,0,0));
		
		//SPLASH & LOGO //
		setFrame(Background,									new T2DSpriteFrame(0,1,1024,768));
		// The four background variants are 128 by 96 tiles in two columns, x 0 and 128, and two
		// rows, y 1857 and 1953.
		setFrame(BackgroundGradientOut, 						new T2DSpriteFrame(0,1857,128,96));
		setFrame(BackgroundSolid,								new T2DSpriteFrame(0,1953,128,96));
		setFrame(BackgroundSunshine,							new T2DSpriteFrame(128,1857,128,96));
		setFrame(BackgroundGradientIn,							new T2DSpriteFrame(128,1953,128,96));
		setFrame(MenuLogo,										new T2DSpriteFrame(1235,1417,798,243));
		setFrame(SplashLogo,									new T2DSpriteFrame(1,1847,1024,200));
		setFrame(ScreenBorder									,new T2DSpriteFrame(512,1940,1536,108));
		
		// BUTTONS //
		setFrame(PauseMiniButton,								new T2DSpriteFrame(68,656,68,68));
		setFrame(BackMiniButton,								new T2DSpriteFrame(1,656,68,68));
		// Resume, Restart and Quit are each 130 by 130. Resume and Quit share y 791, and Restart
		// sits below Resume at y 921.
		setFrame(ResumeButton,									new T2DSpriteFrame(0,791,130,130));
		setFrame(RestartButton,									new T2DSpriteFrame(0,921,130,130));
		setFrame(QuitButton,									new T2DSpriteFrame(130,791,130,130));
		setFrame(ShopContainer,									new T2DSpriteFrame(1286,117,740,276));
		setFrame(GoButton,										new T2DSpriteFrame(1170,9,106,106));
		setFrame(CloseButton,									new T2DSpriteFrame(1170,117,106,106));
		
		//misc ++
		setFrame(CanopicJar,									new T2DSpriteFrame(12,1313,101,101));
		setFrame(Scarab,										new T2DSpriteFrame(12,1414,101,101));
		setFrame(GameCenterButton,								new T2DSpriteFrame(17,1319,96,96));
		setFrame(MoveJoystick,									new T2DSpriteFrame(13,1675,129,128));
		setFrame(AttackButton,									new T2DSpriteFrame(143,1675,129,128));
		
		setFrame(CoinDoublerButton,								new T2DSpriteFrame(17,1431,108,44));
		setFrame(CoinDoublerBackground,							new T2DSpriteFrame(17,1584,170,51));
		setFrame(BuyCoinsButton,								new T2DSpriteFrame(17,1480,78,44));
		setFrame(CoinsTextBackground,							new T2DSpriteFrame(68,1528,69,51));
		setFrame(AddCoinsButtonBackground,						new T2DSpriteFrame(163,1528,96,51));
		setFrame(AddCoinsCoinBackground,						new T2DSpriteFrame(17,1528,41,51));
		
		setFrame(Katana,										new T2DSpriteFrame(539,21,186,252));
		setFrame(LightBlade,									new T2DSpriteFrame(732,10,220,268));
		setFrame(GolfClub,										new T2DSpriteFrame(430,1085,160,215));
		setFrame(Bat,											new T2DSpriteFrame(605,1100,165,200));
		setFrame(Hammer,										new T2DSpriteFrame(795,1075,185,230));
		
		//stroke versions //
		setFrame(Katana_stroke,									new T2DSpriteFrame(539,290,195,260));
		setFrame(LightBlade_stroke,								new T2DSpriteFrame(728,275,220,280));
		setFrame(GolfClub_stroke,								new T2DSpriteFrame(428,1313,185,260));
		setFrame(Bat_stroke,									new T2DSpriteFrame(600,1330,195,260));
		setFrame(Hammer_stroke,									new T2DSpriteFrame(790,1305,195,260));
		
		//CONTAINER SPRITES ////
		setFrame(TabSelected,									new T2DSpriteFrame(10,730,220,60));
		setFrame(TabDeselected,									new T2DSpriteFrame(256,730,225,60));
		setFrame(GaugeBackground,								new T2DSpriteFrame(246,658,462,70));
		// GaugeFill is 42 wide and shares GaugeBackground's y of 658 and height of 70.
		setFrame(GaugeFill,										new T2DSpriteFrame(203,658,42,70));
		setFrame(PlayButton,									new T2DSpriteFrame(140,1145,150,220));
	}
	
	
	/*
	 #pragma mark - Sprite Frame Indices
	 
	 */
	
	public const int DiscBackground = 1;
	/// <summary>
	/// Ids are consecutive from 1, so a new sprite takes the next number, 70, and needs a matching
	/// setFrame call. An id of 100 or more would not fit the array.
	/// </summary>
	public const int DiscOrnament = 2;
	public const int DiscWingLeft = 3;
	public const int DiscWingRight = 4;
	public const int DiscButtonLeaderboards = 5;
	public const int DiscButtonAchievements = 6;
	
	public const int Background = 7;
	public const int BackgroundGradientOut = 8;
	public const int BackgroundSolid = 9;
	public const int BackgroundSunshine = 10;
	public const int BackgroundGradientIn = 11;
	
	public const int MenuLogo = 12;
	public const int SplashLogo = 13;
	
	public const int ScreenBorder = 14;
	
	//BUTTONS
	public const int PauseMiniButton = 15;
	public const int BackMiniButton = 16;
	public const int ResumeButton = 17;
	public const int RestartButton = 18;
	public const int QuitButton = 19;
	
	//SHOP
	public const int ShopContainer = 20;
	public const int GoButton = 21;
	public const int CloseButton = 22;
	
	//BUZZ BUY!!
	public const int ButtonSoundOn = 23;
	public const int ButtonSoundOff = 24;
	public const int ButtonSettings = 25;
	
	//social media buttons //
	public const int VisitFacebook = 26;
	public const int VisitAppstore = 27;
	public const int VisitYoutube = 28;
	public const int VisitEmail = 29;
	public const int VisitPromo = 30;
	
	public const int BuzzBuyButtonSelected = 31;
	public const int BuzzBuyButton1 = 32;
	public const int BuzzBuyButton2 = 33;
	public const int BuzzBuyButton3 = 34;
	public const int BuzzBuyButton4 = 35;
	
	public const int buyCoinsButton1 = 36;
	public const int buyCoinsButton2 = 37;
	public const int buyCoinsButton3 = 38;
	
	public const int OpenStoreKit = 39;
	
	public const int StickerHighscore = 40;
	public const int StickerSale25 = 41;
	public const int StickerSale50 = 42;
	
	public const int NotificationCenter = 43;
	
	public const int CanopicJar = 44;
	public const int Scarab = 45;
	
	public const int GameCenterButton = 46;
	
	public const int CoinDoublerButton = 47;
	public const int BuyCoinsButton = 48;
	public const int CoinDoublerBackground = 49;
	public const int CoinsTextBackground = 50;
	public const int AddCoinsButtonBackground = 51;
	public const int AddCoinsCoinBackground = 52;
	
	// ANDROID ASSETS //
	public const int MoveJoystick = 53;
	public const int AttackButton = 54;
	
	//BUZZES
	public const int LightBlade = 55;
	public const int Bat = 56;
	public const int GolfClub = 57;
	public const int Hammer = 58;
	public const int Katana = 59;
	
	public const int LightBlade_stroke = 60;
	public const int Bat_stroke = 61;
	public const int GolfClub_stroke = 62;
	public const int Hammer_stroke = 63;
	public const int Katana_stroke = 64;
	
	//SELECTION
	public const int TabSelected = 65;
	public const int TabDeselected = 66;
	public const int GaugeBackground = 67;
	public const int GaugeFill = 68;
	public const int PlayButton = 69;
}

/// <summary>
/// Serializable so Unity can show and save these frames in serialized fields; the flips default to
/// false.
/// </summary>
[System.Serializable]
public struct T2DSpriteFrame{
	public int x;
	public int y;
	public int width;
	public int height;
	
	public bool flipX;
	public bool flipY;
	
	/// <summary>
	/// setFrames uses only this four-argument form, so every stored frame has both flips false.
	/// </summary>
	public T2DSpriteFrame(int x, int y,int width, int height){
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		
		this.flipX = false;
		this.flipY = false;
	}

	public T2DSpriteFrame(int x, int y,int width, int height,bool flipX, bool flipY){
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		
		this.flipX = flipX;
		this.flipY = flipY;
	}
}
