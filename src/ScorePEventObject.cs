/*
 * Score award payload carrying the amount, score type, frenzy flag and build-up, and a tutorial
 * flag, with the event id kept by PEventObject; GameScores always sends frenzy false, build-up 1
 * and tutorial false.
 */
using UnityEngine;

public class ScorePEventObject : PEventObject
{
    public int scoreCount;
    public ScoreType scoreType;
    public bool frenzy;
    public float frenzyBuildup;
    public bool tutorial;

    public ScorePEventObject(PEvent _event, int _scoreCount, ScoreType _scoreType, bool _frenzy, float _frenzyBuildup, bool _tutorial) : base(_event)
    {
        scoreCount = _scoreCount;
        scoreType = _scoreType;
        frenzy = _frenzy;
        frenzyBuildup = _frenzyBuildup;
        tutorial = _tutorial;
    }
}
