/*
 * Plays game sound and music in response to game events, using the AudioController object that
 * Awake spawns from Resources. Awake builds audio categories from clip folders, and Start restores
 * the saved mute state. handleEvent plays message-named clips directly for avatar, effect and
 * silenceable events. Every other event goes first to handleSoundEffectsForEvents and then to
 * handleMusicForEvents. Both handlers share the isInFrenzy flag, so the effect handler sees its
 * value from before the music handler updates it. Score sounds are deferred to the end of a frame
 * through a coroutine and a pending flag.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioModule : AbstractModule
{
    public AudioModule() { }

    /// <summary>
    /// Each name is both a Resources folder and the audio category its clips go into. The same
    /// names with "-optional" appended are loaded in a second pass on higher performance tiers.
    /// </summary>
    private readonly string[] folderNamesToLoad = new string[] { "Avatar", "Ingame", "Menu", "Music", "Music2" };
    
    /// <summary>
    /// Cached in Start. The pitch of its first sub-item follows the frenzy buildup on each score.
    /// </summary>
    private AudioItem scoreSound;

    /// <summary>
    /// Set by PrepareFanfare so that the next EnterMenu leaves the current music alone; EnterMenu
    /// clears it again.
    /// </summary>
    private bool prepareFanfare = false;

    /// <summary>
    /// Holds the last value from a SetFrenzyBuildup event and is read only when scoring, to set the
    /// score sound's pitch.
    /// </summary>
    private float currentFrenzyBuildup;

    /// <summary>
    /// True from EnterFrenzy until ExitFrenzy, and reset when entering a game or tutorial, exiting
    /// a tutorial, exiting a game or on GameOver. It switches silenceable clips to their silent
    /// variants and suppresses the score sound.
    /// </summary>
    private bool isInFrenzy;
    private bool isHealthCritical;
    /// <summary>
    /// True while a score sound is queued for the end of the frame, so several AddScore events in
    /// one frame start only one coroutine.
    /// </summary>
    private bool playScoreSoundOnEndOfFrame;
    /// <summary>
    /// True between TimerSleepStarted and TimerSleepEnded; checked on EnterFrenzy.
    /// </summary>
    private bool isTimeStopped;

    public override void Awake()
    {
        base.Awake();
        
        // The controller must exist before loading, because loadAndSetupFromListedFolders and
        // Start both call AudioController.
        UnityEngine.Object.Instantiate(Resources.Load("AudioController")).name = "AudioController";
        
        loadAndSetupFromListedFolders();

        isInFrenzy = false;
        isHealthCritical = false;
    }

    public void Start()
    {
        // Runs after Awake has registered the loaded clips, so the lookup can find an item if some
        // clip produced the ScoreSound ID.
        scoreSound = AudioController.Instance._GetAudioItem("ScoreSound");

        // Restores the mute choice saved by the ToggleAudioOff and ToggleAudioOn handlers.
        if (SaveManager.loadValueBool("AudioMute"))
        {
            AudioController.SetGlobalVolume(0);
        }
        else
        {
            AudioController.SetGlobalVolume(1f);
        }
    }

    public override void handleEvent(PEventObject thisEvent)
    {
        // Avatar and effect events carry the audio ID in their message. IDs that AudioController
        // doesn't recognise are ignored rather than played.
        if (thisEvent.m_event == PEvent.AvatarAnimation)
        {
            MessagePEventObject avatarEvent = (MessagePEventObject)thisEvent;
            string avatarAudio = avatarEvent.m_message;

            if (AudioController.IsValidAudioID(avatarAudio))
            {
                AudioController.Play(avatarAudio);
            }
        }
        else if (thisEvent.m_event == PEvent.EffectAudio)
        {
            MessagePEventObject soundEffect = (MessagePEventObject)thisEvent;
            string effectAudio = soundEffect.m_message;

            if (AudioController.IsValidAudioID(effectAudio))
            {
                AudioController.Play(effectAudio);
            }
        }
        else if (thisEvent.m_event == PEvent.SilenceableAudio)
        {
            MessagePEventObject silenceable = (MessagePEventObject)thisEvent;
            bool frenzyOn = isInFrenzy;
            string audio = silenceable.m_message;

            // During a frenzy the "-silent" variant is requested instead, e.g. "Jump" becomes
            // "Jump-silent". If no clip was registered under that ID, nothing plays.
            if (frenzyOn)
                audio += "-silent";

            if (AudioController.IsValidAudioID(audio))
            {
                AudioController.Play(audio);
            }
        }
        else
        {
            // Effects are handled before music, so inside the effect handler isInFrenzy still
            // holds its value from before this event's EnterFrenzy or ExitFrenzy.
            handleSoundEffectsForEvents(thisEvent);
            handleMusicForEvents(thisEvent);
        }
    }

    /// <summary>
    /// Switches, pauses and stops music by event, and keeps isInFrenzy and isTimeStopped current.
    /// </summary>
    private void handleMusicForEvents(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.EnterMenu:
                // After PrepareFanfare the menu is entered without starting music, and FanfareOver
                // starts MenuMusic later. Otherwise MenuMusic starts only if it isn't already the
                // current track, so re-entering the menu doesn't restart it.
                if (!prepareFanfare)
                {
                    AudioItem currentMenuMusic = AudioController.GetCurrentMusic();
                    if (currentMenuMusic == null || currentMenuMusic.audioID != "MenuMusic")
                    {
                        AudioController.PlayMusic("MenuMusic");
                    }
                }
                prepareFanfare = false;
                break;

            case PEvent.PrepareFanfare:
                prepareFanfare = true;
                break;

            case PEvent.EnterShop:
            case PEvent.FanfareOver:
                AudioItem currentMusic = AudioController.GetCurrentMusic();
                if (currentMusic == null || currentMusic.audioID != "MenuMusic")
                {
                    AudioController.PlayMusic("MenuMusic");
                }
                break;

            case PEvent.EnterGame:
            case PEvent.EnterTutorial:
            case PEvent.ExitTutorial:
                // Only stops the music. GameMusic starts later, on StartGame or StartTutorial.
                AudioController.StopMusic();

                isInFrenzy = false;
                break;
            case PEvent.StartGame:
            case PEvent.StartTutorial:
                AudioController.StopMusic();
                AudioController.PlayMusic("GameMusic");
                break;
            case PEvent.ExitGame:
            case PEvent.GameOver:
                // Music may still be paused from a Pause event, so it is unpaused before it is
                // stopped.
                AudioController.UnpauseMusic();
                AudioController.StopMusic();

                isInFrenzy = false;
                break;
            case PEvent.Pause:
                AudioController.PauseMusic();
                break;
            case PEvent.Resume:
                AudioController.UnpauseMusic();
                break;
            case PEvent.EnterFrenzy:
                isInFrenzy = true;
                // Stop followed by Play means any earlier WhirlWind instance is stopped before a
                // new one starts.
                AudioController.Stop("WhirlWind");
                AudioController.Play("WhirlWind");
                // The Music category volume is 0 for the duration of the frenzy and goes back to 1
                // on ExitFrenzy.
                AudioController.SetCategoryVolume("Music", 0);
                break;
            case PEvent.ExitFrenzy:
                isInFrenzy = false;
                AudioController.Stop("WhirlWind");
                AudioController.SetCategoryVolume("Music", 1);
                break;
            case PEvent.TimerSleepStarted:
                isTimeStopped = true;
                AudioController.Stop("PowerupFreeze");
                AudioController.Play("PowerupFreeze");
                // Both music categories are paused during the timer sleep. TimerSleepEnded
                // unpauses everything, not just these two categories.
                AudioController.PauseCategory("Music");
                AudioController.PauseCategory("Music2");
                
                break;
            case PEvent.TimerSleepEnded:
                isTimeStopped = false;
                AudioController.UnpauseAll();
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Plays one-shot effects and UI sounds per event, saves the mute toggle and resets per-game
    /// flags. For the same event it runs before handleMusicForEvents.
    /// </summary>
    private void handleSoundEffectsForEvents(PEventObject thisEvent)
    {
        switch (thisEvent.m_event)
        {
            case PEvent.ActivatePoweUp:
                AudioController.Play("powerup-pickup");
                break;

            case PEvent.PreScreenShotEffects:
                AudioController.Play("CameraShutter");
                break;

            case PEvent.ToggleAudioOff:
                // Saved so that Start can restore the setting the next time it runs.
                SaveManager.saveValue("AudioMute", true);

                AudioController.SetGlobalVolume(0);
                break;
            case PEvent.ToggleAudioOn:
                SaveManager.saveValue("AudioMute", false);

                AudioController.SetGlobalVolume(1);
                break;

            case PEvent.EnterGame:
                isHealthCritical = false;
                playScoreSoundOnEndOfFrame = false;
                break;
            
            case PEvent.ExitGame:
                isHealthCritical = false;
                AudioController.stopCategory("Avatar");
                break;

            case PEvent.CoinsReceived:
                // A new coin sound starts only while fewer than two are playing, which limits how
                // many overlap.
                if (AudioController.GetPlayingAudioObjectsCount("CoinsReceived") < 2)
                {
                    AudioController.Play("CoinsReceived");
                }
                break;

            case PEvent.SetFrenzyBuildup:

                FloatPEventObject setFrenzyPEvent = (FloatPEventObject)thisEvent;
                currentFrenzyBuildup = setFrenzyPEvent.m_float;
                break;

            case PEvent.AddScore:
                
                ScorePEventObject addScorePEvent = (ScorePEventObject)thisEvent;
                int addScore = addScorePEvent.scoreCount;

                // Negative score changes play nothing.
                if (addScore < 0)
                    break;

                // Outside a frenzy the score sound's pitch follows the buildup, e.g. a buildup of
                // 0.5 gives a PitchShift of 2. The null checks skip this step when ScoreSound
                // wasn't found.
                if (!isInFrenzy && scoreSound != null && scoreSound.subItems != null && scoreSound.subItems[0] != null)
                {
                    scoreSound.subItems[0].PitchShift = currentFrenzyBuildup * 4;

                    // Only the first score in a frame schedules playback; later scores in that
                    // frame only update the pitch.
                    if (!playScoreSoundOnEndOfFrame)
                    {
                        playScoreSoundOnEndOfFrame = true;
                        StartCoroutine(waitForEndOfFrame("ScoreSound"));
                    }
                }

                // A combo voice plays only if it isn't already playing, so rapid combos don't
                // stack.
                if(addScorePEvent.scoreType == ScoreType.EpicCombo)
                {
                    if (!AudioController.IsPlaying("EpicCombo"))
                        AudioController.Play("EpicCombo", 1f, 0.1f);
                }
                else if(addScorePEvent.scoreType == ScoreType.MegaCombo)
                {
                    if (!AudioController.IsPlaying("MegaCombo"))
                        AudioController.Play("MegaCombo", 1f, 0.1f);
                }
                break;

            case PEvent.EnterTutorial:
                isHealthCritical = false;
                AudioController.Play("CountdownTutorial");
                break;

            case PEvent.TutorialDone:
                AudioController.Play("Success", 1f, 0.5f);
                break;

            case PEvent.ButtonAppear:
                AudioController.Play("ButtonAppear");
                break;
            case PEvent.ButtonToggle:
                AudioController.Play("ButtonToggle");
                break;
            case PEvent.ButtonRelease:
                AudioController.Play("ButtonRelease");
                break;
            case PEvent.ButtonLocked:
                AudioController.Play("ButtonLocked");
                break;

            case PEvent.DiscButtonPress:
                AudioController.stopCategory("Avatar");
                AudioController.Play("ButtonPress");
                break;

            case PEvent.DiscButtonReleaseOutside:
                AudioController.stopCategory("Avatar");
                break;

            case PEvent.DiscButtonRelease:
                AudioController.stopCategory("Avatar");
                AudioController.Play("ButtonRelease");
                break;

            case PEvent.StartCountdown:
                AudioController.Play("Countdown");
                break;

            case PEvent.TimerTick:
                IntPEventObject timerTick = (IntPEventObject)thisEvent;

                // A tick of 5 or lower plays a numbered clip, e.g. a tick of 3 plays
                // "CountdownGameOver3". Larger values are silent.
                if (timerTick.m_int <= 5)
                {
                    AudioController.Play("CountdownGameOver" + timerTick.m_int);
                }
                break;

            case PEvent.AddTime:
                if(!AudioController.IsPlaying("Watertank"))
                    AudioController.Play("Watertank", 1f, 0.1f);
                break;

            case PEvent.DoubleSizeStarted:
                AudioController.Play("PowerupGrowup", 1f, 0.1f);
                break;
            case PEvent.DoubleSpeedStarted:
                AudioController.Play("PowerupCoffee", 1f, 0.1f);
                break;

            case PEvent.EpicEffect:
                if (!AudioController.IsPlaying("EpicCombo"))
                    AudioController.Play("EpicCombo", 1f, 0.1f);
                break;

            case PEvent.StartUpdatingScores:
                AudioController.Play("ScoreCount", 1f, 0.5f);
                break;

            case PEvent.StopUpdatingScores:
                AudioController.stopCategory("Avatar");
                AudioController.Play("ScoreCountDing");
                break;

            case PEvent.StopUpdatingCoins:
                AudioController.stopCategory("Avatar");
                AudioController.Play("CoinCountDing");
                break;

            case PEvent.Fanfare:
                AudioController.stopCategory("Avatar");

                IntPEventObject fanfareEvent = (IntPEventObject)thisEvent;
                // The values 0, 1 and 2, and any unlisted value, use the basic fanfare. Only the
                // coin and highscore constants select other clips.
                switch (fanfareEvent.m_int)
                {
                    case 0:
                    case 1:
                    case 2:
                    default:
                        AudioController.Play("FanfareBasic", 1f, 0.25f);
                        break;
                    case Constants.FANFARE_INT_COINS:
                        AudioController.Play("FanfareRich", 1f, 0.25f);
                        break;
                    case Constants.FANFARE_INT_HIGHSCORE:
                        AudioController.Play("FanfareHighScore", 1f, 0.25f);
                        break;
                }
                break;

            case PEvent.EnterFrenzy:
                // isInFrenzy still holds its value from before this event, so a repeated
                // EnterFrenzy during a frenzy doesn't restart the Frenzy clip.
                if (isInFrenzy)
                    break;

                AudioController.Stop("Frenzy");
                AudioController.Play("Frenzy");

                // While a timer sleep is active, Music2 is paused again as the frenzy starts.
                if (isTimeStopped)
                {
                    AudioController.PauseCategory("Music2");
                }

                break;
            case PEvent.ExitFrenzy:
                // The Frenzy clip is stopped on every ExitFrenzy. FrenzyOver plays only if a
                // frenzy was active, because the music handler clears isInFrenzy only after this
                // handler runs.
                AudioController.Stop("Frenzy");

                if (!isInFrenzy)
                    break;
                
                AudioController.Play("FrenzyOver");
                
                break;

            case PEvent.Pause:
                AudioController.PauseCategory("Ingame");
                AudioController.PauseCategory("Music2");
                break;
            case PEvent.Resume:
                // Avatar clips are cut on resume, while Ingame and Music2 continue from where
                // Pause left them.
                AudioController.stopCategory("Avatar");
                AudioController.UnpauseCategory("Ingame");
                AudioController.UnpauseCategory("Music2");
                break;

            case PEvent.NoCoins:
                AudioController.Play("Attention");
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Registers every AudioClip in each listed Resources folder into a new category of the same
    /// name, deriving each audio ID from the clip name. A second pass adds clips from the
    /// "-optional" folders to the existing categories; it is skipped on performance tier 1 or
    /// lower.
    /// </summary>
    private void loadAndSetupFromListedFolders()
    {
        string path = string.Empty;
        string category = string.Empty;
        UnityEngine.Object[] rawClips = null;
        AudioClip[] allClips = null;
        AudioClip thisClip = null;

        for (int i = 0; i < folderNamesToLoad.Length; i++)
        {
            path = folderNamesToLoad[i];
            category = path;

            rawClips = Resources.LoadAll(path, typeof(AudioClip));
            // Resources.LoadAll returns Object[], so the clips are first cast into a typed array.
            allClips = new AudioClip[rawClips.Length];

            for (int j = 0; j < rawClips.Length; j++)
            {
                allClips[j] = (AudioClip)rawClips[j];
            }

            AudioCategory categoryObject = AudioController.NewCategory(category);

            for (int j = 0; j < allClips.Length; j++)
            {
                thisClip = allClips[j];

                string audioID = thisClip.name;
                bool loop = false;
                // A two-character suffix starting with '-' is dropped, so variants such as "Hit-1"
                // and "Hit-2" both get the ID "Hit".
                if (thisClip.name[thisClip.name.Length - 2] == '-')
                {
                    audioID = thisClip.name.Remove(thisClip.name.Length - 2, 2);
                }

                // Names ending in "-loop" lose that suffix and are set to loop, e.g. "Wind-loop"
                // becomes "Wind". This check looks at the full clip name, not the shortened ID.
                if (thisClip.name.EndsWith("-loop"))
                {
                    audioID = thisClip.name.Remove(thisClip.name.Length - 5, 5);
                    loop = true;
                }

                AudioItem newAudioItem = AudioController.AddToCategory(categoryObject, thisClip, audioID);

                // Every clip in the Music category loops, whatever its name.
                if (category == "Music" || loop)
                    newAudioItem.Loop = true;
            }
        }

        // Devices at tier 1 or below skip the optional clips entirely.
        if (TheDevice.performanceTier <= 1)
            return;

        for (int i = 0; i < folderNamesToLoad.Length; i++)
        {
            path = folderNamesToLoad[i];
            category = path;
            path += "-optional";

            rawClips = Resources.LoadAll(path, typeof(AudioClip));
            allClips = new AudioClip[rawClips.Length];

            for (int j = 0; j < rawClips.Length; j++)
            {
                allClips[j] = (AudioClip)rawClips[j];
            }

            // GetCategory returns the category made in the first pass, so optional clips join the
            // category of the same name.
            AudioCategory categoryObject = AudioController.GetCategory(category);

            for (int j = 0; j < allClips.Length; j++)
            {
                thisClip = allClips[j];

                string audioID = thisClip.name;
                bool loop = false;
                if (thisClip.name[thisClip.name.Length - 2] == '-')
                {
                    audioID = thisClip.name.Remove(thisClip.name.Length - 2, 2);
                }

                if (thisClip.name.EndsWith("-loop"))
                {
                    audioID = thisClip.name.Remove(thisClip.name.Length - 5, 5);
                    loop = true;
                }

                AudioItem newAudioItem = AudioController.AddToCategory(categoryObject, thisClip, audioID);

                if (category == "Music" || loop)
                    newAudioItem.Loop = true;
            }
        }
    }

    /// <summary>
    /// Waits until the frame has finished rendering, then plays the named sound once. It then
    /// clears the pending flag so that scores in the next frame can queue another play.
    /// </summary>
    private IEnumerator waitForEndOfFrame(string scoresound)
    {
        yield return new WaitForEndOfFrame();
        AudioController.Play(scoresound);
        playScoreSoundOnEndOfFrame = false;
    }


}
