/*
 * Module that receives events but takes no action on any of them.
 */
using UnityEngine;

public class GearModule : AbstractModule
{
	public GearModule()
	{
	}
	
	override public void handleEvent(PEventObject thisEvent) 
	{
	}
}
