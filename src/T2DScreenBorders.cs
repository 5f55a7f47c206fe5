/*
 * Draws four strips along the screen edges as sprites in the shared 2D sprite engine and can pulse
 * their opacity. Awake creates, orders, rotates and sizes the four sprites. setColor and
 * setAnimate configure them afterwards. While animation is on, Update restarts a pulse on every
 * strip once per ANIMATION_INTERVAL. The sprites are removed only by destroy, which then removes
 * the component.
 */
using UnityEngine;


public class T2DScreenBorders : MonoBehaviour
{
    /// <summary>
    /// Seconds between restarts of the pulse tweens.
    /// </summary>
    private const float ANIMATION_INTERVAL = 1;

    private SpriteEngine spriteEngine;
    private float animationTime;
    private bool animate = false;
    //------
    private int borderSpriteId1 = -1;
    private int borderSpriteId2 = -1;
    private int borderSpriteId3 = -1;
    private int borderSpriteId4 = -1;
    
    /// <summary>
    /// Passed as the alpha tween's start and end value, with all three components equal.
    /// </summary>
    private Vector3 animationMaxOpacity = new Vector3(0.5f, 0.5f, 0.5f);
    private Vector3 animationMinOpacity = new Vector3(0.2f, 0.2f, 0.2f);

    // Constructor
	public T2DScreenBorders() {}

    public void Awake()
    {
        spriteEngine = T2D.spriteEngine;
        animate = false;

        // Bottom strip: y is -orthographicSize plus half the frame height, so the strip lies just
        // inside the bottom edge. For example, a size of 480 with a 20-unit frame gives y = -470.
        // The right, top and left strips follow the same pattern, with the screen width scaled by
        // screenInverseScaleFactor for the sides.
        borderSpriteId1 = spriteEngine.addSprite(new Vector3(0, -Camera.main.orthographicSize + T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height * 0.5f, 0), T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder));
        borderSpriteId2 = spriteEngine.addSprite(new Vector3(
            (Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) - (T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height * 0.5f) + 1, 
            0, 0), T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder));
        borderSpriteId3 = spriteEngine.addSprite(new Vector3(0, Camera.main.orthographicSize - T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height * 0.5f + 1, 0), T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder));
        borderSpriteId4 = spriteEngine.addSprite(new Vector3(
            (-Screen.width * 0.5f * Lantalin.screenInverseScaleFactor) + (T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height * 0.5f), 
            0, 0), T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder));

        // Gives the four strips fixed draw orders 0 to 3.
        spriteEngine.setSpriteOrder(borderSpriteId1, 0, false);
        spriteEngine.setSpriteOrder(borderSpriteId2, 1, false);
        spriteEngine.setSpriteOrder(borderSpriteId3, 2, false);
        spriteEngine.setSpriteOrder(borderSpriteId4, 3, false);

        // Rotating the same frame by 0, 90, 180 and 270 degrees turns it toward each edge.
        spriteEngine.rotateSprite(borderSpriteId1, new Vector3(0, 0, 0));
        spriteEngine.rotateSprite(borderSpriteId2, new Vector3(0, 0, 90));
        spriteEngine.rotateSprite(borderSpriteId3, new Vector3(0, 0, 180));
        spriteEngine.rotateSprite(borderSpriteId4, new Vector3(0, 0, 270));

        // The side strips are rotated, so their length runs along the screen height. Each length
        // is 200 larger than the edge it covers, so the strips reach past the corners.
        spriteEngine.setSpriteDimensions(borderSpriteId1, Screen.width + 200f, T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height);
        spriteEngine.setSpriteDimensions(borderSpriteId2, Screen.height + 200f, T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height);
        spriteEngine.setSpriteDimensions(borderSpriteId3, Screen.width + 200f, T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height);
        spriteEngine.setSpriteDimensions(borderSpriteId4, Screen.height + 200f, T2DSpriteFrames.getFrame(T2DSpriteFrames.ScreenBorder).height);
    }
    
    private void Update()
    {
        // animationTime starts at 0, so enabling animation starts the first pulse on the next
        // Update.
        if (animate && Time.time >= animationTime) {
            tweenBorder(borderSpriteId1);
            tweenBorder(borderSpriteId2);
            tweenBorder(borderSpriteId3);
            tweenBorder(borderSpriteId4);

            animationTime = Time.time + ANIMATION_INTERVAL;
        }
    }

    private void tweenBorder(int spriteId)
    {
        // Clearing first keeps each one-second restart from stacking onto the previous tweens.
        spriteEngine.removeTweens(spriteId);
        // One tween goes from maximum to minimum opacity and the second returns from minimum to
        // maximum.
        spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear, animationMaxOpacity, animationMinOpacity, 0.55f, 0.15f);
        spriteEngine.addTweenToSprite(spriteId, TweenProperty.alpha, TweenStyle.linear, animationMinOpacity, animationMaxOpacity, 0.15f, 0);
    }

    public void setColor(Color _color)
    {
        // Colours all four strips alike.
        spriteEngine.setSpriteColor(borderSpriteId1, _color, true);
        spriteEngine.setSpriteColor(borderSpriteId2, _color, true);
        spriteEngine.setSpriteColor(borderSpriteId3, _color, true);
        spriteEngine.setSpriteColor(borderSpriteId4, _color, true);
    }
    
    public void setAnimate(bool _animate)
    {
        animate = _animate;
    }
    
    public void destroy()
    {
        StopAllCoroutines();

        // Tweens are removed only when animate is set. Each id is reset to -1 so a second destroy
        // skips it.
        if (borderSpriteId1 != -1) {
            if (animate) spriteEngine.removeTweens(borderSpriteId1);
            spriteEngine.removeSprite(borderSpriteId1);
            borderSpriteId1 = -1;
        }

        if (borderSpriteId2 != -1) {
            if (animate) spriteEngine.removeTweens(borderSpriteId2);
            spriteEngine.removeSprite(borderSpriteId2);
            borderSpriteId2 = -1;
        }

        if (borderSpriteId3 != -1) {
            if (animate) spriteEngine.removeTweens(borderSpriteId3);
            spriteEngine.removeSprite(borderSpriteId3);
            borderSpriteId3 = -1;
        }

        if (borderSpriteId4 != -1) {
            if (animate) spriteEngine.removeTweens(borderSpriteId4);
            spriteEngine.removeSprite(borderSpriteId4);
            borderSpriteId4 = -1;
        }

        // Removes the component only after its sprites are gone from the engine.
        Destroy(this);
    }
}
