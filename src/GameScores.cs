/*
 * Static scoring service. After InitScoreListener subscribes it to game events, it keeps a running
 * score multiplier as the product of frenzy, double-points and room factors. It turns broken props
 * and completed combos into AddScore events sent through Lantalin, and raises floating text whose
 * size grows with the amount. Every multiplier change is broadcast as a ScoreMultiplierChange
 * event, and initializeComboTracking creates the combo trackers separately.
 */
using System;
using UnityEngine;

public static class GameScores
{
    // score text sizes
    private const float SCORE_FONT_SIZE1 = 0.6f;
    /// <summary>
    /// The display methods pick sizes 1 to 5 by the score thresholds 600, 2000, 10000 and 30000;
    /// SIZE4 also serves as the base of the room factor.
    /// </summary>
    private const float SCORE_FONT_SIZE2 = 0.7f;
    private const float SCORE_FONT_SIZE3 = 0.8f;
    private const float SCORE_FONT_SIZE4 = 0.9f;
    private const float SCORE_FONT_SIZE5 = 1f;

    // other
    private static float scoreMultiplier = 1f;

    /// <summary>
    /// Each factor starts at 1 and goes back to 1 when its source ends, so the product is 1 while
    /// no bonus is active.
    /// </summary>
    private static float frenzyMultiplier = 1f;

    private static float powerupMultiplier = 1f;

    private static float roomMultiplier = 1f;

    // Single time score service inits
    public static void InitScoreListener()
    {
        // prop break
        BaseProp.PropDestroyed += OnPropDestroyed;

        // Frenzy
        Frenzy.FrenzyStarted += OnFrenzyEnter;
        // Handlers are added with +=, so a second call to InitScoreListener would run each one
        // twice and, for example, score every prop break twice.
        Frenzy.FrenzyEnded += OnFrenzyEnded;

        // Powerups
        CollectableDoublePoints.DoublePointsStarted += onDoublePointsStarted;
        CollectableDoublePoints.DoublePointsEnded += onDoublePointsEnded;

        // Game events
        GameModule.gameEnded += removeRoomMultiplier;
        // Both game end and exit reset only the room factor; frenzy and double points wait for
        // their own end events.
        GameModule.exitGame += removeRoomMultiplier;
        Room.roomEnteredEvent += onNextRoom;
    }

    /**
     * Score events
     */

    // prop breaks
    private static void OnPropDestroyed(BaseProp _prop)
    {
        // Props without a PropValue give no score.
        PropValue prop = _prop.GetComponent<PropValue>();
        if(prop != null)
        {
            AddScore(prop.getValue(), prop.gameObject.transform.position);
        }   
    }

    // game multipliers
    private static void removeRoomMultiplier()
    {
        roomMultiplier = 1f;
        updateScoreMultiplier();
    }

    private static void onNextRoom(int room)
    {
        if(room > 1)
        {
            // The room factor is 0.9 plus a tenth of the room number, e.g. room 2 gives 1.1 and
            // room 5 gives 1.4; rooms 0 and 1 leave the factor unchanged.
            roomMultiplier = SCORE_FONT_SIZE4 + (room / 10f);
            updateScoreMultiplier();
        }
    }

    // Powerups
    private static void onDoublePointsStarted()
    {
        powerupMultiplier = 2f;
        updateScoreMultiplier();
    }

    private static void onDoublePointsEnded()
    {
        powerupMultiplier = 1f;
        updateScoreMultiplier();
    }

    private static void OnFrenzyEnter()
    {
        // The frenzy factor equals the current frenzy count, e.g. a count of 3 triples every award
        // while the frenzy lasts.
        frenzyMultiplier = Frenzy.getCurrentFrenzyCount();
        updateScoreMultiplier();
    }

    // Score functions
    private static void updateScoreMultiplier()
    {
        // Example: frenzy 2, double points and room 3 (1.2) give 2 × 2 × 1.2 = 4.8.
        scoreMultiplier = frenzyMultiplier * powerupMultiplier * roomMultiplier;
        notifyScoreMultiplierChanges();
    }

    private static void OnFrenzyEnded()
    {
        frenzyMultiplier = 1f;
        updateScoreMultiplier();
    }

    private static void AddScore(int _score, Vector3 worldPos)
    {
        // sends score award event to standard effect, which shows text
        int _scoreGainedAndMultiplied = Mathf.RoundToInt(_score * scoreMultiplier);
        // The award is the prop value times the multiplier, rounded to the nearest integer, e.g.
        // 50 at 4.8 gives 240; that rounded amount is both scored and shown.
        Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, _scoreGainedAndMultiplied, ScoreType.Normal,
                                                      false, 1f, false));

        // fontcolor
        FontColor fontColor = FontColor.Silver;
        // The text turns Epic, and so bounces, whenever the frenzy factor is anything other than
        // 1.
        if (frenzyMultiplier != 1f)
        {
            fontColor = FontColor.Epic;
        }

        // show effect text
        displayEffectTextForScoreAtPosition(worldPos, _scoreGainedAndMultiplied, fontColor);
    }

    private static void notifyScoreMultiplierChanges()
    {
        Lantalin.dispatchEvent(new FloatPEventObject(PEvent.ScoreMultiplierChange, scoreMultiplier));
    }

    /// <summary>
    /// Instantiates two meter prefabs from Resources and gives each tracker a prop type, a count of
    /// 3 and a completion callback; the combo rewards below fire only after this has run, and each
    /// call adds two more trackers.
    /// </summary>
    public static void initializeComboTracking()
    {
        // 'black monitor' combo
        GameObject meter = (GameObject)GameObject.Instantiate(Resources.Load("Meters/BlackMonitorCombo"));
        ComboPropDestruction comboTracker = meter.GetComponent<ComboPropDestruction>();
        comboTracker.setCombo(PropType.BlackMonitor, 3, megaComboComplete);

        // 'epic' combo
        GameObject epicMeter = (GameObject)GameObject.Instantiate(Resources.Load("Meters/EpicComboTracker"));
        ComboPropDestruction epicComboTracker = epicMeter.GetComponent<ComboPropDestruction>();
        epicComboTracker.setCombo(PropType.Copier, 3, epicComboComplete);
    }

    private static void megaComboComplete()
    {
        // Combo rewards round up instead of to the nearest integer; 4000 at multiplier 1.5 gives
        // 6000, which picks font size 3.
        int _score = Mathf.CeilToInt(4000f * scoreMultiplier);
        displayEffectTextForScore(_score, FontColor.Gold, "MEGA COMBO\n", Constants.EFFECT_PRIORITY_COMBO);
        Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, _score, ScoreType.MegaCombo, false, 1f, false));
    }

    private static void epicComboComplete()
    {
        int _scoreGainedAndMultiplied = Mathf.CeilToInt(10000f * scoreMultiplier);
        // An epic combo is worth 10000 before the multiplier, e.g. 20000 at multiplier 2, which
        // picks font size 4.
        displayEffectTextForScore(_scoreGainedAndMultiplied, FontColor.Epic, "EPIC COMBO\n", Constants.EFFECT_PRIORITY_COMBO);
        Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, _scoreGainedAndMultiplied, ScoreType.EpicCombo,
                                                      false, 1f, false));
    }

    /// <summary>
    /// Uses the same path as the combos with a base value and header chosen by the caller, and is
    /// tagged ScoreType.MegaCombo.
    /// </summary>
    public static void specialScoreBonus(int _value, string message)
    {
        int _scoreGainedAndMultiplied = Mathf.CeilToInt(_value * scoreMultiplier);
        displayEffectTextForScore(_scoreGainedAndMultiplied, FontColor.Gold, message + "\n", Constants.EFFECT_PRIORITY_COMBO);
        Lantalin.dispatchEvent(new ScorePEventObject(PEvent.AddScore, _scoreGainedAndMultiplied, ScoreType.MegaCombo, false, 1f, false));
    }

    // Text Effect
    private static void displayEffectTextForScoreAtPosition(Vector3 position, int _scoreGainedAndMultiplied, FontColor _fontColor = FontColor.Silver, string _scoreHeaderText = "", int _effectTextPriority = Constants.EFFECT_PRIORITY_DEFAULT)
    {
        // World-positioned text: the size is picked from the amount and then shrunk by 0.2, a
        // leading minus is stripped, and the result goes out as a ScoreTextPEventObject carrying
        // the position.
        string _scoreText = string.Empty;
        float _fontSize = SCORE_FONT_SIZE1;

        if (_scoreGainedAndMultiplied >= 30000)
        {
            _fontSize = SCORE_FONT_SIZE5;
        }
        else if(_scoreGainedAndMultiplied >= 10000)
        {
            _fontSize = SCORE_FONT_SIZE4;
        }
        else if(_scoreGainedAndMultiplied >= 2000)
        {
            _fontSize = SCORE_FONT_SIZE3;
        }
        else if(_scoreGainedAndMultiplied >= 600)
        {
            _fontSize = SCORE_FONT_SIZE2;
        }
        // Only this world-positioned text gets the reduction, e.g. 700 points gives 0.7 − 0.2 =
        // 0.5; the screen text in displayEffectTextForScore keeps the full size.
        _fontSize -= 0.2f;

        // remove minus
        string scoreString = _scoreGainedAndMultiplied.ToString();
        if(_scoreGainedAndMultiplied < 0)
        {
            // Negative amounts show as their absolute value, e.g. −300 displays as "300".
            scoreString = scoreString.Substring(1);
        }

        _scoreText = _scoreHeaderText + scoreString;
        if (_fontColor == FontColor.Epic)
        {
            // Epic colour uses the bounce style; every other colour uses the default style.
            Lantalin.dispatchEvent(new ScoreTextPEventObject(position,PEvent.ScoreText, _scoreText, _fontColor, _fontSize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, _effectTextPriority));
        }
        else
        {
            Lantalin.dispatchEvent(new ScoreTextPEventObject(position, PEvent.ScoreText, _scoreText, _fontColor, _fontSize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Default, _effectTextPriority));
        }
    }

    private static void displayEffectTextForScore(int _scoreGainedAndMultiplied, FontColor _fontColor = FontColor.Silver, string _scoreHeaderText = "", int _effectTextPriority = Constants.EFFECT_PRIORITY_DEFAULT)
    {
        // Screen-space twin of the method above: it uses the same size thresholds without the 0.2
        // reduction and sends an EffectTextPEventObject with no position.
        string _scoreText = string.Empty;
        float _fontSize = SCORE_FONT_SIZE1;

        if (_scoreGainedAndMultiplied >= 30000)
        {
            _fontSize = SCORE_FONT_SIZE5;
        }
        else if(_scoreGainedAndMultiplied >= 10000)
        {
            _fontSize = SCORE_FONT_SIZE4;
        }
        else if(_scoreGainedAndMultiplied >= 2000)
        {
            _fontSize = SCORE_FONT_SIZE3;
        }
        else if(_scoreGainedAndMultiplied >= 600)
        {
            _fontSize = SCORE_FONT_SIZE2;
        }

        // remove minus
        string scoreString = _scoreGainedAndMultiplied.ToString();
        if(_scoreGainedAndMultiplied < 0)
        {
            scoreString = scoreString.Substring(1);
        }

        _scoreText = _scoreHeaderText + scoreString;
        if (_fontColor == FontColor.Epic)
        {
            Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, _scoreText, _fontColor, _fontSize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Bounce, _effectTextPriority));
        }
        else
        {
            Lantalin.dispatchEvent(new EffectTextPEventObject(PEvent.EffectText, _scoreText, _fontColor, _fontSize, FAlign.CENTER, FAlign.TOP, EffectTextStyle.Default, _effectTextPriority));
        }
    }
}
