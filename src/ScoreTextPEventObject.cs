/*
 * Effect-text event that also carries a world position, for score text shown over a scene object.
 */
using UnityEngine;

public class ScoreTextPEventObject : EffectTextPEventObject
{
    public Vector3 position;
    public ScoreTextPEventObject(Vector3 worldPos, PEvent _event, string _message, FontColor _fontColor = FontColor.Silver, float _fontSize = 0.75f, FAlign _xAlign = FAlign.LEFT, FAlign _yAlign = FAlign.TOP, EffectTextStyle _style = EffectTextStyle.Default, int _queuePriority = Constants.EFFECT_PRIORITY_DEFAULT) : base(_event, _message, _fontColor, _fontSize, FAlign.LEFT, FAlign.TOP, _style, 0)
    {
        // safety resets
        message = _message;
        // The base constructor gets fixed left/top alignment and priority 0, so these assignments
        // restore the caller's alignment, style and priority, setting message, colour and size
        // again alongside them.
        fontColor = _fontColor;
        fontSize = _fontSize;
        xAlign = _xAlign;
        yAlign = _yAlign;
        style = _style;
        queuePriority = _queuePriority;

        // new position data
        position = worldPos;
    }
}
