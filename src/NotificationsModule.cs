/*
 * Shows queued notification messages one at a time in place of the menu logo. SendNotification
 * events are appended to notificationList. Update takes the head whenever notificationSlotFree is
 * set and runs notificationCoroutine, which closes the slot, swaps the logo for the message, fires
 * the callback, may request a screenshot, hides the message, restores the logo once the queue is
 * empty and reopens the slot. Notifications wait while the achievements or leaderboards screen is
 * shown or the menu is left.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NotificationsModule : AbstractModule {
    public const int SCREENSHOT_TRIGGERED_BY_NOTIFICATION = 2;

    private T2DSprite logoEntity;
    private T2DString notificationString;
    private List<NotificationPEventObject> notificationList = new List<NotificationPEventObject>();
    private bool notificationSlotFree;

    private bool canTriggerScreenShot;
    /// <summary>
    /// Queue position of the newest screenshot-capable notification, where any negative value means
    /// none. Update lowers it by one with every dequeue so it follows that item to the front.
    /// </summary>
    private int lastScreenShottableNotificationIndex = -1;
    private int fanfareParameter;

    public NotificationsModule()
        : base()
    {
        
    }

    public override void Awake() {
        base.Awake();
        updateScreenShotTriggeringPermission();
    }


    public override void handleEvent(PEventObject thisEvent) {
        switch (thisEvent.m_event) {


            case PEvent.EnterMenu:
                // Cancels any running notification, which would otherwise leave the slot closed;
                // openNotificationSlot reopens it after half a second.
                base.StopAllCoroutines();
                base.StartCoroutine(createLogo());
                updateScreenShotTriggeringPermission();

                
                StartCoroutine(openNotificationSlot());


                break;
            case PEvent.ScreenSwitched:
                IntPEventObject i = (IntPEventObject)thisEvent;
                
                if(i.m_int == Constants.SCREEN_INT_ACHIEVEMENTS){
                    
                    base.StopAllCoroutines();
                    StartCoroutine(destroyLogo());
                    StartCoroutine(destroyNotification());
                    
                    closeNotificationSlot();
                    
                }else if(i.m_int == Constants.SCREEN_INT_LEADERBOARDS){
                    
                    base.StopAllCoroutines();
                    StartCoroutine(destroyLogo());
                    StartCoroutine(destroyNotification());
                    
                    closeNotificationSlot();
                    
                }else if(i.m_int == Constants.SCREEN_INT_MAIN){
                    
                    // Returning to the main screen rebuilds the logo and slot only when the logo
                    // is gone, so a logo already shown is not duplicated.
                    if(logoEntity == null){
                        StartCoroutine(createLogo());
                        StartCoroutine(openNotificationSlot());
                    }
                    
                }
                
                break;
                
            case PEvent.ExitMenu:
                
                base.StopAllCoroutines();
                StartCoroutine(destroyLogo());
                StartCoroutine(destroyNotification());
                
                closeNotificationSlot();
                
                break;
                
                
            case PEvent.EnterGame:
                
                fanfareParameter = 0;
                
                break;




            case PEvent.SendNotification:

                NotificationPEventObject nobj ;

                if(thisEvent is NotificationPEventObject){
                    
                    nobj = (NotificationPEventObject)thisEvent;
                    
                } else {
                    
                    var mobj = (MessagePEventObject)thisEvent;
                    // A plain message is wrapped as a notification without a callback; it is never
                    // marked screenshot-capable, because the index check below requires the
                    // original event to be a NotificationPEventObject.
                    nobj = new NotificationPEventObject(thisEvent.m_event,mobj.m_message,false,null);
                    
                }
                
                // copies reference
                notificationList.Add(nobj);
                
                if (thisEvent is NotificationPEventObject && nobj.isScreenShottable){
                    lastScreenShottableNotificationIndex = notificationList.Count - 1;
                }
                
                break;
                
            case PEvent.ScreenShotTrigger:
                
                // Any screenshot request clears the permission until the next EnterMenu or Awake
                // recomputes it.
                canTriggerScreenShot = false;
                
                break;
                
            case PEvent.FanfareParameter:
                
                IntPEventObject ievent = (IntPEventObject)thisEvent;
                fanfareParameter = ievent.m_int;
                
                break;
                
            case PEvent.ResetApplication:
                
                base.StopAllCoroutines();
                notificationList.Clear();
                lastScreenShottableNotificationIndex = -1;
                
                break;
        }
        
    }



    IEnumerator openNotificationSlot(){
        yield return new WaitForSeconds(0.5f);
        notificationSlotFree = true;
    }

    void closeNotificationSlot(){
        notificationSlotFree = false;
    }

    /// <summary>
    /// The old logo and text scale out, the message appears after 0.25 s, the callback runs 0.5 s
    /// later, the screenshot check comes 0.5 s after that, and the message is removed after a
    /// further 3 s.
    /// </summary>
    IEnumerator notificationCoroutine(NotificationPEventObject _notification, bool _isLastScreenShotRequestingNotification = false) {

        notificationSlotFree = false;

        StartCoroutine(destroyLogo());
        StartCoroutine(destroyNotification());

        yield return new WaitForSeconds(0.25f);

        createNotification(_notification.m_message);

        yield return new WaitForSeconds(0.5f);

        if(_notification.callback != null){
            _notification.callback();
        }

        yield return new WaitForSeconds(0.5f);

        // Only the notification that was last marked screenshot-capable when it was dequeued can
        // trigger a screenshot, and only while the permission holds.
        if(canTriggerScreenShot && _isLastScreenShotRequestingNotification){
            Lantalin.dispatchEvent( new IntPEventObject(PEvent.ScreenShotTrigger, SCREENSHOT_TRIGGERED_BY_NOTIFICATION) );
        }

        yield return new WaitForSeconds(3f);

        StartCoroutine(destroyNotification());

        if(notificationList.Count <= 0){

            StartCoroutine(createLogo());

            yield return new WaitForSeconds(0.25f);

        }

        notificationSlotFree = true;
    }

    public void Update(){

        int count = notificationList.Count;

        if(count > 0 && notificationSlotFree){

            NotificationPEventObject n = notificationList[0];

            // Index 0 means this head item is the most recent screenshot-capable one. Example:
            // queue [a, b] with b marked gives index 1; a is shown with false and the index drops
            // to 0, so b is shown with true.
            if(lastScreenShottableNotificationIndex == 0){
                StartCoroutine( notificationCoroutine(n,true));
            }else{
                StartCoroutine( notificationCoroutine(n));
            }

            n = null;
            notificationList.RemoveAt(0);
            lastScreenShottableNotificationIndex--;
        }

    }


    void updateScreenShotTriggeringPermission() {


        // && binds tighter than ||, so the editor always counts as able to tweet.
        bool tweetsOk = TwitterBinding.isTweetSheetSupported() && TwitterBinding.canUserTweet() || Application.isEditor;
        // A high-score fanfare blocks the screenshot; EnterGame resets fanfareParameter to 0 and
        // FanfareParameter events set it.
        bool jackpot = fanfareParameter == Constants.FANFARE_INT_HIGHSCORE;

        canTriggerScreenShot = tweetsOk && !jackpot;

    }



    IEnumerator createLogo() {

        yield return new WaitForSeconds(0.25f);

        T2D.safeDestroy(ref logoEntity);


        var spriteFrame = T2DSpriteFrames.getFrame(T2DSpriteFrameId.SHOW_LOGO);
        logoEntity = T2D.createSprite(
            spriteFrame,
            new Vector3(0, Camera.main.orthographicSize - 110f, 0),
            0,
            10
        );

        // Wider screens get a smaller logo: 1920x1080 (ratio 1.78) scales to 0.45, while 1024x768
        // (ratio 1.33) scales to 0.6.
        if((float)Screen.width/Screen.height > 1.6f){

            logoEntity.setFullScale(Vector3.one*0.45f);

        }else{

            logoEntity.setFullScale(Vector3.one*0.6f);

        }


        logoEntity.scaleIn();



    }

    IEnumerator destroyLogo() {

        if(logoEntity!=null){

            logoEntity.scaleOut();

            yield return new WaitForSeconds(0.25f);

            T2D.safeDestroy(ref logoEntity);
        }

    }

    void createNotification(string _notification) {

        T2D.safeDestroy(ref notificationString);

        // The y position is half the screen height converted by screenInverseScaleFactor, minus
        // 75, which places the text just below the top edge.
        notificationString = T2D.createString<T2DString>(_notification,new Vector3(0,Screen.height*0.5f*Lantalin.screenInverseScaleFactor - 75f,0),
                                      0.6f,FAlign.CENTER,FAlign.CENTER,FontColor.Gold,70f);

        notificationString.scaleIn();


    }

    IEnumerator destroyNotification() {

        if(notificationString != null){
            notificationString.scaleOut();
            yield return new WaitForSeconds(0.25f);
            T2D.safeDestroy(ref notificationString);
        }

    }

}
