/*
 * Shows a gold "Room N" banner near the top of the orthographic screen when a room past the first
 * is entered, and again when the game resumes. On pause or exit it fades the banner out and
 * removes it. It subscribes to game and room events in Awake and drops them in OnDestroy, and it
 * keeps at most one banner, since each new one removes the old.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RoomText : MonoBehaviour
{
    private T2DString roomUiText;
    /// <summary>
    /// −1 before any room; 0 marks the tutorial, which is how the first room after it gets a banner
    /// even when it is room 1.
    /// </summary>
    private int lastRoom = -1;


    private void Awake()
    {
        GameModule.gamePaused += onGameEnded;
        GameModule.gameResumed += onGameResume;
        GameModule.exitGame += onGameEnded;
        Room.roomEnteredEvent += onRoomChanged;
    }

    private void OnDestroy()
    {
        GameModule.gamePaused -= onGameEnded;
        GameModule.gameResumed -= onGameResume;
        GameModule.exitGame -= onGameEnded;
        Room.roomEnteredEvent -= onRoomChanged;
    }

    /**
     * Room stuff      
     */
    private void onRoomChanged(int _room)
    {
        // on tutorial to normal game
        if(lastRoom == 0 && _room != 0)
        {
            lastRoom = _room;
            createText(_room);
        }
        else
        {
            // Outside that case rooms 0 and 1 stay silent, e.g. entering room 1 from the menu
            // shows nothing, while room 3 shows "Room 3".
            lastRoom = _room;

            if (_room > 1)
            {
                createText(_room);
            }
        }
    }

    /**
     * Ingame stuff
     */
    private void onGameEnded()
    {
        // Pause takes the same fade-and-remove path as exit; stopping coroutines first restarts
        // any running fade, so the 0.25 s wait starts over.
        StopAllCoroutines();
        StartCoroutine(exitIngame());
    }

    private void onGameResume()
    {
        // Resume rebuilds the banner for the last room only past room 1, the same threshold
        // onRoomChanged uses in normal play.
        if(lastRoom > 1)
        {
            createText(lastRoom);
        }
    }

    private IEnumerator exitIngame()
    {
        // fade outs
        if (roomUiText != null)
            roomUiText.fadeOut(0f);

        // fade to black and destroy this object
        yield return new WaitForSeconds(0.25f);
        removeText();
    }

    /**
     * Elements
     */
    private void createText(int _room)
    {
        removeText();

        // Centred horizontally, 10 units below the top edge of the main camera's orthographic
        // view.
        Vector3 position = new Vector3(0f, Camera.main.orthographicSize - 10f, 0f);
        roomUiText =
            T2DString.createString<T2DString>("Room " + _room.ToString(), position, 0.8f, FAlign.CENTER, FAlign.TOP, FontColor.Gold);
        roomUiText.pulseOut(1, 0.25f, "Room " + _room.ToString(), position);
    }

    private void removeText()
    {
        T2D.safeDestroy<T2DString>(ref roomUiText);
    }
}
