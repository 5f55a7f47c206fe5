using UnityEngine;

public static class Fallof
{
    public static float getFallOffToValue(FallofType _type, float _distance, float _value)
    {
        float multi = getFallof(_type, _distance);
        return multi * _value;
    }

    // get a simple fallof, based on distance and type
    public static float getFallof(FallofType _type, float distance)
    {
        // The distance is a 0 to 1 ratio, clamped by Lerp. Type value 40 gives 0.4 at the centre
        // and 1 at the edge.
        return Mathf.Lerp(getFallofMultiplier(_type), 1f, distance);
    }

    // return the multiplier for the falloff type
    public static float getFallofMultiplier(FallofType _t)
    {
        // The enum value encodes a percentage, so 100 means no falloff.
        int value = (int)_t;
        float valueFloat = value;
        return valueFloat / 100f;
    }
}
