/*
 * Shows the current score multiplier as text during a game, cut to one decimal.
 * ScoreMultiplierChange passes the value to createMultiplier, which rebuilds the text only when
 * the cut value differs from the cached one and shows nothing at 1x. Pause and ExitGame fade the
 * text and remove it after 0.25 s but keep the cached value, so Resume can rebuild the text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ScoreMultiplierModule : AbstractModule
{
    private T2DString multiplierUIText;
    /// <summary>
    /// Cached shown value. EnterGame resets it to 1, so the first change in a round is compared
    /// against 1x.
    /// </summary>
    private float multiplier = 1f;

    public override void handleEvent(PEventObject thisEvent)
    {
        switch(thisEvent.m_event)
        {
            // INGAME
            case PEvent.ExitGame:
                StopAllCoroutines();
                StartCoroutine("exitIngame");
                break;
            
            case PEvent.EnterGame:
                multiplier = 1f;
                break;

            // PAUSE
            case PEvent.Pause:
                StopAllCoroutines();
                StartCoroutine("exitIngame");
                break;

            case PEvent.Resume:
                // A removal that Pause left pending would take the rebuilt text.
                StopAllCoroutines();
                float resumeMultiplier = multiplier;
                // Zeroing the cached value makes createMultiplier see a change and rebuild the
                // text that Pause faded out.
                multiplier = 0f;
                createMultiplier(resumeMultiplier);
                break;

            case PEvent.ScoreMultiplierChange:
                FloatPEventObject fEvent = (FloatPEventObject)thisEvent;
                createMultiplier(fEvent.m_float);
                break;
        }
    }

    private IEnumerator exitIngame()
    {
        if(multiplierUIText != null)
        {
            multiplierUIText.fadeOut(0f);
        }
		yield return new WaitForSeconds(0.25f);
		removeMultiplier();
	}

    private void createMultiplier(float _multiplier)
    {
        string m = _multiplier.ToString();
        // One decimal is kept by cutting the string form: 2.75 becomes "2.75", splits into "2" and
        // "75", and gives 2 + 7 * 0.1 = 2.7. A whole number such as 3 has no '.' and stays 3.
        string[] split = m.Split(char.Parse("."));
        float newMultiplier = _multiplier;
        if(split.Length > 1)
        {
            string decimals = split[1];
            newMultiplier = float.Parse(split[0]) + float.Parse(decimals.Substring(0, 1))*0.1f;
        }

        if(multiplier == newMultiplier) { return; }
        removeMultiplier();
        multiplier = newMultiplier;
        // At 1x the old text is already destroyed and no new one is built.
        if(newMultiplier == 1){ return; }

        Vector3 position = new Vector3(0f, Camera.main.orthographicSize-60f, 0f);
        // With 2.7 the label reads "2.7x", and the pulse uses the same text and position.
        multiplierUIText = T2DString.createString<T2DString>(string.Format("{0:0.0}x", newMultiplier), position, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Epic);
        multiplierUIText.pulseOut(1, 0.25f, string.Format("{0:0.0}x", newMultiplier), position);
    }

    private void removeMultiplier()
    {
		T2D.safeDestroy<T2DString>(ref multiplierUIText);
	}
}
