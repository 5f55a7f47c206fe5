/*
 * Shows a short text reaction after a fanfare, chosen at random from a word list that the fanfare
 * value selects. A Fanfare event starts a delayed show coroutine. ExitMenu cancels any show that
 * is still pending and destroys the displayed text.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ResultFeedbackModule : AbstractModule
{
    private T2DString feedbackUIText;
    
    /// <summary>
    /// Word lists for each fanfare outcome; show picks one entry uniformly at random.
    /// </summary>
    private string[] basicFeedback = new string[] { "good", "nice", "cool", "not bad", "alright", "okay", "neat", "solid", "standard", "ookoo", "ei paha" };
    private string[] badFeedback = new string[] { "weak", "poor", "oh no", "try harder", "hmmm", "d'oh", "come on", "heikkoo", "jaa", "no joo" };
    private string[] closeFeedback = new string[] { "close", "almost", "cool", "oh", "so close", "nearly", "not far", "close call", "melkein", "polttaa" };
    private string[] highscoreFeedback = new string[] { "great", "amazing", "ace", "super", "awesome", "fantastic", "dynamite", "perfect", "superb", "champion", "excellent", "yeah", "unreal", "whiz", "ihq" };
    private string[] coinFeedback = new string[] { "ka-ching", "high roller", "coins", "wicked", "money", "cash", "banker", "ding ding" };

    public ResultFeedbackModule() { }

    public override void handleEvent(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.ExitMenu:
                // Stopping the coroutines first prevents a show that is still waiting from
                // creating text after the hide.
                StopAllCoroutines();
                hide();
                break;
            case PEvent.Fanfare:
                IntPEventObject fanfarePEvent = (IntPEventObject)thisEvent;
                StartCoroutine(show(fanfarePEvent.m_int));
                break;
        }
    }

    private IEnumerator show(int fanfareParameter)
    {
        yield return new WaitForSeconds(0.25f);

        // "Bark" remains the text for any value not matched below. Random.Range with int arguments
        // excludes the upper bound, so every index it returns is valid.
        string feedback = "Bark";
        switch (fanfareParameter)
        {
            case 0:
                feedback = basicFeedback[UnityEngine.Random.Range(0, basicFeedback.Length)];
            break;
            case 1:
                feedback = badFeedback[UnityEngine.Random.Range(0, badFeedback.Length)];
            break;
            case 2:
                feedback = closeFeedback[UnityEngine.Random.Range(0, closeFeedback.Length)];
            break;
            case Constants.FANFARE_INT_COINS:
                feedback = coinFeedback[UnityEngine.Random.Range(0, coinFeedback.Length)];
            break;
            // The value 4 always shows fixed text rather than a random pick.
            case 4:
                feedback = "level up";
            break;
            case Constants.FANFARE_INT_HIGHSCORE:
                feedback = highscoreFeedback[UnityEngine.Random.Range(0, highscoreFeedback.Length)];
            break;
        }

        // The text is placed at x 0, y -350.
        Vector3 position = new Vector3(0f, -350f, 0f);
        feedbackUIText = T2DString.createString<T2DString>(feedback, position, 0.75f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
        feedbackUIText.bounceOnce(0);
    }

    private void hide()
    {
        // T2D.safeDestroy takes the field by reference.
        T2D.safeDestroy<T2DString>(ref feedbackUIText);
    }

}
