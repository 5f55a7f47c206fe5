/*
 * Event payload that pairs a buzz type with a price and hands the event id to the PEventObject
 * base.
 */
using UnityEngine;

public class BuzzPEventObject : PEventObject
{
    public BuzzType buzzType;
    public int price;

    public BuzzPEventObject(PEvent _event, BuzzType _buzzType, int _price) : base(_event)
    {
        buzzType = _buzzType;
        price = _price;
    }
}
