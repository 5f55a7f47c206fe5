/*
 * Carries a PEvent together with the BuzzType it concerns. ScoreModule dispatches it with
 * NewBuzzHiScore so that receivers learn which buzz set the record.
 */
using UnityEngine;

public class BuzzTypePEventObject : PEventObject
{
	//==========================================================================================
	// MEMBERS
	//==========================================================================================
	public BuzzType buzzType;

	//==========================================================================================
	// CLASS
	//==========================================================================================
	public BuzzTypePEventObject( PEvent _event, BuzzType _buzzType ) : base( _event )
	{
		buzzType = _buzzType;
	}
}
