using UnityEngine;

/// <summary>
/// The menu's disc button below the avatar; releasing it opens the shop.
/// </summary>
public class AvatarDiscModule : AbstractModule
{
	private T2DDiscButton discButton;

	public override void handleEvent(PEventObject thisEvent)
	{
		switch(thisEvent.m_event)
		{
		case PEvent.EnterMenu:
			discButton = gameObject.AddComponent<T2DDiscButton>();
			discButton.createEntity(new Vector3(0f, -50f, 0f));
			discButton.setStateTo(LantalinState.Shop);
			discButton.tweenIn();
			break;

		case PEvent.ExitMenu:
			T2D.safeDestroy(ref discButton);
			break;
		}
	}
}
