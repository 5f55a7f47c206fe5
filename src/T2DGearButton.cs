using System;
using UnityEngine;

/// <summary>
/// The class specified buying preset prop for the shop.
/// Touch input buffering, selected and deselected - state etc
/// + all of the T2DEventButton stuff this extends.
/// </summary>

public class T2DGearButton : T2DEventButton 
{
	T2DString myLabel;
	T2DString prizeLabel;
	int spriteHeight = 100;
	int spriteWidth = 100;

	public event Action<T2DGearButton> selected;

	public override void Awake ()
	{
		base.Awake ();
	}

	/// <summary>
	/// The label offsets use the position at call time, so set the position before the labels.
	/// </summary>
	public void setLabel(string _label)
	{
		//if label exists
		T2D.safeDestroy(ref myLabel);

		//label to be above button
		Vector3 pos = position;
		// The name sits 0.7 of the height above the button: a height of 80 gives 56.
		pos.y += spriteHeight * 0.7f;

		myLabel = T2D.createString<T2DString>(_label, pos, 0.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold, 1f);
	}

	public void setPrizeLabel(string _label)
	{
		//if label exists
		T2D.safeDestroy(ref prizeLabel);

		//label to be below button
		Vector3 pos = position;
		// The price sits 0.2 of the height below the button: a height of 80 gives 16.
		pos.y -= spriteHeight * 0.2f;
		
		prizeLabel = T2D.createString<T2DString>(_label, pos,  0.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold, 1f);
	}

	public override void setPosition(Vector3 _position)
	{
		base.setPosition(_position);
		if(myLabel!=null)
		{
			Vector3 labelPos = position;
			labelPos.y += spriteHeight * 0.7f;
			myLabel.setPosition(labelPos);
		}

		if(prizeLabel!=null)
		{
			Vector3 labelPos = position;
			labelPos.y -= spriteHeight * 0.2f;
			prizeLabel.setPosition(labelPos);
		}
	}

	public override void setEntity(T2DSpriteFrame _frame)
	{
		// The size is kept so that select and deselect switch sprites at the same size and
		// getWidth can report it.
		spriteHeight = _frame.height;
		spriteWidth = _frame.width;
		base.setEntity(_frame);
	}
	public override void setEntity(T2DSpriteFrame _frame , int _height , int _width)
	{
		spriteHeight = _height ;
		spriteWidth = _width ;
		base.setEntity(_frame , _height , _width);
	}

	public void setSelected()
	{
		// Frame 17 at scale 1.2 marks the choice, and deselect restores frame 22, the frame
		// GearShopRow creates with, at scale 1.
		switchSprite(17,spriteWidth,spriteHeight);
		setScale(new Vector3(1.2f,1.2f,1.2f));
	}

	public void deselect()
	{
		switchSprite(22,spriteWidth,spriteHeight);
		setScale(Vector3.one);
	}

	protected override void onButtonRelease()
	{
		// Listeners run before the base release handling.
		if (selected != null) selected(this);

		base.onButtonRelease ();
	}

	public override void destroy()
	{
		// The labels are separate objects and must be destroyed along with the button.
		T2D.safeDestroy(ref myLabel);
		T2D.safeDestroy(ref prizeLabel);

		base.destroy();
	}

	public int getWidth()
	{
		return spriteWidth;
	}
}
