/*
 * Holds a prop's score value, 50 by default, which GameScores reads when the prop is destroyed;
 * die does nothing.
 */
using UnityEngine;

public class PropValue : MonoBehaviour
{
    [SerializeField]
    private int scoreValue = 50;

    public void die()
    {
    }

    public void setValue(int _scoreValue)
    {
        scoreValue = _scoreValue;
    }

    public int getValue()
    {
        return scoreValue;
    }
}
