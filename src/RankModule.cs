using UnityEngine;

public class RankModule : AbstractModule
{
	private T2DString rankUIText, rewardText;
	
	//define player titles at different ranges here - in ascending order! noob must be first and legend must be last!
	private readonly PlayerTitle[] PLAYER_TITLES = new PlayerTitle[]
	{
	 	new PlayerTitle("noob", 1),
		new PlayerTitle("bronze", 2),
		new PlayerTitle("silver", 3),
		new PlayerTitle("gold", 4),
		new PlayerTitle("epic", 5),
		new PlayerTitle("legend", 6)
	};
	
	private const int MAX_RANK_NUMBER = 100;
	private static PlayerRank[] PLAYER_RANKS;
	
	private string previousTitle, currentTitle;
	private PlayerRank currentRank, previousRank;
	
	public override void Awake()
	{
		base.Awake();
		
		//create player rank, bonuses and coin rewards here
		PLAYER_RANKS = new PlayerRank[MAX_RANK_NUMBER];
		
		for(int i = 0; i < MAX_RANK_NUMBER; i++)
		{
			int rankNumber = i + 1;
			
			//compute score bonus multiplier from the tens of the rank (+0.1x for every ten ranks)
			float flexibleDecimal = (float)rankNumber/10.0f - (rankNumber%10)/10.0f;
			float scoreBonusMultiplier = 1.0f + flexibleDecimal * 0.1f;
			
			//score required based on rank - rank 1 requires 0, rank 2 requires 500k, rank 3 requires 1m, etc
			int scoreRequirement = (rankNumber - 1) * 500000;
			
			//reward of 100 coins for every rank
			int coinReward = MAX_RANK_NUMBER;
			
			PLAYER_RANKS[i] = new PlayerRank(rankNumber, scoreRequirement, coinReward, scoreBonusMultiplier);
		}
	}

	public override void handleEvent(PEventObject thisEvent)
	{
		PEvent pEvent = thisEvent.m_event;
		
		switch(pEvent)
		{
			//determine which event is passed in and call the required method below
			case PEvent.EnterMenu:
				
				updateRankMembers(ref currentRank, ref previousRank, ref currentTitle, ref previousTitle);
			
				// LastRankUpScore holds the score already announced, so a gap means a level-up
				// that has not been shown yet.
				if(currentRank.rankNumber != previousRank.rankNumber)
				{
					//show previous rank first
					showTitle(previousTitle, 0.5f);
					//then quickly bring in new properties (before countdown)
					hiddenLevelUp(previousRank, currentRank);
				}
				else
				{
					showTitle(currentTitle, 0.5f);
				}
				break;
		
			case PEvent.StartCountdown:
				// Reads the score this module last saved, so the multiplier matches the rank
				// already announced and not always the full total.
				PlayerRank checkForNewScore = getPlayerRankForScore(SaveManager.loadValueInt("LastRankUpScore"));
				dispatchDelayedEvent(1.0f, new FloatPEventObject(PEvent.ScoreMultiplierChange, checkForNewScore.scoreBonusMultiplier));
				break;
			
			case PEvent.ExitMenu:
				StopAllCoroutines();
				hideTitle();
				T2D.safeDestroy(ref rewardText);
				break;
			
			case PEvent.Fanfare:
				if(currentRank.rankNumber != previousRank.rankNumber)
				{
					animateLevelUp();
				}
				break;
		}
	}
	
	private void hiddenLevelUp(PlayerRank _previous, PlayerRank _current)
	{
		int detectedScore;
		PlayerRank detectedRank;
		// A jump of more than one rank is announced one rank per menu visit, recording only the
		// next rank's requirement.
		if(_current.rankNumber > _previous.rankNumber + 1)
		{
			int rankIndex = _previous.rankNumber - 1;
			detectedRank = PLAYER_RANKS[rankIndex + 1];
			detectedScore = detectedRank.scoreRequirement;
		}
		else
		{
			//get all time score total, we've only leveled up on current play through
			detectedScore = SaveManager.loadValueInt("allTimeScoreTotal");
			//get current rank from hit
			detectedRank = getPlayerRankForScore(detectedScore);
		}
		
		SaveManager.saveValue("LastRankUpScore", detectedScore);
		currentRank = detectedRank;
		currentTitle = getRankTitle(detectedRank.rankNumber);
	}
	
	private void updateRankMembers(ref PlayerRank _currentRank, ref PlayerRank _previousRank, ref string _currentTitle, ref string _previousTitle)
	{			
		//get last rank score, get previous rank
		int lastRankScore = SaveManager.loadValueInt("LastRankUpScore");
		_previousRank = getPlayerRankForScore(lastRankScore);
		
		//get all time score total
		int allTimeScore = SaveManager.loadValueInt("allTimeScoreTotal");
		//get current rank from hit
		_currentRank = getPlayerRankForScore(allTimeScore);
		
		//congfigure current and previous titles
		_previousTitle = getRankTitle(_previousRank.rankNumber);
		// A previous rank of 0 gives no title, so the current title is used instead.
		if(_previousTitle == string.Empty)
		{
			_previousTitle = getRankTitle(_currentRank.rankNumber);
		}
	
		_currentTitle = getRankTitle(_currentRank.rankNumber);
	}
	
	private string getRankTitle(int _rankNumber)
	{
		if(_rankNumber < 1)
		{
			return string.Empty;
		}
		// Searches from the highest title down, which needs PLAYER_TITLES to be in ascending
		// order.
		for(int arrayCount = PLAYER_TITLES.Length - 1; arrayCount > -1; arrayCount--)
		{
			if(_rankNumber >= PLAYER_TITLES[arrayCount].rankRequirement)
			{
				return PLAYER_TITLES[arrayCount].rankTitle + " " + _rankNumber;
			}
		}
		return string.Empty;
	}
	
	private PlayerRank getPlayerRankForScore(int _score)
	{
		// Descending search returns the highest rank reached; rank 1 needs 0, so only a negative
		// score falls through.
		for(int arrayCount = PLAYER_RANKS.Length - 1; arrayCount > -1; arrayCount--)
		{
			PlayerRank rank = PLAYER_RANKS[arrayCount];
			
			if(_score >= rank.scoreRequirement)
			{
				return rank;
			}
		}
		Debug.LogWarning("NO RANK FOUND for score " + _score + " :,(");
		return PlayerRank.None;
	}
	
	private void hideTitle()
	{
		T2D.safeDestroy(ref rankUIText);
	}
	
	private void showTitle(string _title, float _tweenInDelay)
	{
		//if active do not continue
		if(rankUIText != null)
		{
			// Keeps only one title on screen at a time; hideTitle must clear it first.
			return;
		}
		
		rankUIText = T2DString.createString<T2DString>(_title, new Vector3(330.0f, 0.0f, 0.0f),
			0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		rankUIText.fadeIn(_tweenInDelay);
	}
	
	private void animateLevelUp()
	{
		string[] strings = new string[]
		{
			"level up!",
		 	"100 coins\nawarded",
			currentTitle,
		};
	
		if(rankUIText != null)
		{
			rankUIText.fadeThroughStrings(strings);
		}
		
		rewardText = T2DString.createString<T2DString>("100 coins\nawarded", new Vector3(350.0f, -160.0f, 0.0f),
			0.5f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		
		rewardText.bounceOnce(0.2f);
	}
}
