/*
 * Defines the event that carries a target shop tab, and the tab button that sends it. A tab is
 * shown either as a tappable deselected button that dispatches its ShopStateChanged event, or as a
 * static selected sprite with a gold title. Select and DeSelect swap between these two forms,
 * destroying the button as they go. setData must run before DeSelect, or the button would carry no
 * event.
 */
using UnityEngine;


public class ShopStatePEventObject : PEventObject
{
	public GearShopModule.ShopState shopState;

	public ShopStatePEventObject(PEvent _event, GearShopModule.ShopState _shopState) : base(_event)
	{
		shopState = _shopState;
	}

}

public class GearShopSelectButton : MonoBehaviour
{
	private T2DEventButton button;
	private T2DSprite selectedSprite;
	private T2DString title;
	private string titleText = " halohaa";
	private Vector3 myPosition;
	private ShopStatePEventObject m_eventObject;
	private Vector3 myT2DPosition;
	private bool selected;
	
	void Awake()
	{
		// Converts the prefab's spawn position so the 2D elements have a place before setData is
		// called.
		setPosition3D(transform.position);
	}
	
	public void setTitle(FontColor _color)
	{
		T2D.safeDestroy(ref title);
		title = T2DString.createString<T2DString>(titleText, myT2DPosition + new Vector3(0, 5, 0), 0.3f, FAlign.CENTER, FAlign.CENTER, _color);
	}
	
	public void setData(GearShopModule.ShopState _state, string _title, bool _selected = false)
	{
		setPosition3D(transform.position);
		titleText = _title;
		m_eventObject = new ShopStatePEventObject(PEvent.ShopStateChanged, _state);
		setTitle(FontColor.Silver);
	}

	public void setPosition3D(Vector3 position)
	{
		myPosition = position;
		// The title, button and sprite all share this converted 2D point, with the title 5 units
		// above it.
		myT2DPosition = Lantalin.ConvertT3DtoT2DPoint(myPosition);
		
		if (title != null) 	title.setPosition(myT2DPosition + new Vector3(0, 5, 0));
		if (button != null) button.setPosition(myT2DPosition);
		if (selectedSprite != null)
		{
			selectedSprite.setPosition(myT2DPosition);
		}
	}

	public void DeSelect()
	{
		T2D.safeDestroy(ref selectedSprite);
		T2D.safeDestroy(ref button);
		
		button = gameObject.AddComponent<T2DEventButton>();
		button.setEntity(T2DSpriteFrames.getFrame(T2DSpriteFrames.TabDeselected));
		button.setPosition(myT2DPosition);
		button.setEvent(m_eventObject);
		button.tweenIn();
		
		setTitle(FontColor.Silver);
	}
	
	public void Select()
	{
		// Removing the button means the active tab cannot send its own state again.
		T2D.safeDestroy(ref button);

		selectedSprite = T2D.createSprite(T2DSpriteFrames.getFrame(T2DSpriteFrames.TabSelected), myT2DPosition, 0f, 0);
		setTitle(FontColor.Gold);
	}

	
	void OnDestroy ()
	{
		if (button != null) T2D.safeDestroy(ref button);
		if (selectedSprite != null) T2D.safeDestroy(ref selectedSprite);
		if (title != null) T2D.safeDestroy(ref title);
	}
}
