/// <summary>
/// Holds a fixed ladder of score thresholds, each a display name paired with the score needed to
/// reach it. The 21 shared static instances rise from 25,000 to 2,000,000. They step by 25,000 up
/// to 100,000, by 50,000 up to 500,000, by 100,000 up to 1,000,000, then by 250,000. Both
/// properties have private setters, so a value is fixed once the constructor runs.
/// </summary>
public class AchievementData {
   
	/// <summary>
	/// Stores the values as given; nothing checks that the score is positive or that the name
	/// matches it.
	/// </summary>
	public AchievementData(string _name, int _scoreRequired){
		name = _name;
		scoreRequired = _scoreRequired;
	}

	/// <summary>
	/// Each name repeats its threshold in short form, so changing a score here also means changing
	/// its text.
	/// </summary>
	public static readonly AchievementData Level1 = new AchievementData("Level 1: 25k", 25000);
	public static readonly AchievementData Level2 = new AchievementData("Level 2: 50k", 50000);
	public static readonly AchievementData Level3 = new AchievementData("Level 3: 75k", 75000);
	public static readonly AchievementData Level4 = new AchievementData("Level 4: 100k", 100000);
	public static readonly AchievementData Level5 = new AchievementData("Level 5: 150k", 150000);
	public static readonly AchievementData Level6 = new AchievementData("Level 6: 200k", 200000);
	public static readonly AchievementData Level7 = new AchievementData("Level 7: 250k", 250000);
	public static readonly AchievementData Level8 = new AchievementData("Level 8: 300k", 300000);
	public static readonly AchievementData Level9 = new AchievementData("Level 9: 350k", 350000);
	public static readonly AchievementData Level10 = new AchievementData("Level 10: 400k", 400000);
	public static readonly AchievementData Level11 = new AchievementData("Level 11: 450k", 450000);
	public static readonly AchievementData Level12 = new AchievementData("Level 12: 500k", 500000);
	public static readonly AchievementData Level13 = new AchievementData("Level 13: 600k", 600000);
	public static readonly AchievementData Level14 = new AchievementData("Level 14: 700k", 700000);
	public static readonly AchievementData Level15 = new AchievementData("Level 15: 800k", 800000);
	public static readonly AchievementData Level16 = new AchievementData("Level 16: 900k", 900000);
	public static readonly AchievementData Level17 = new AchievementData("Level 17: 1M", 1000000);
	public static readonly AchievementData Level18 = new AchievementData("Level 18: 1.25M", 1250000);
		public static readonly AchievementData Level19 = new AchievementData("Level 19: 1.5M", 1500000);
		public static readonly AchievementData Level20 = new AchievementData("Level 20: 1.75M", 1750000);
		public static readonly AchievementData Level21 = new AchievementData("Level 21: 2M", 2000000);
	
	
	public string name { get; private set; }
	public int scoreRequired { get; private set; }
	
}
