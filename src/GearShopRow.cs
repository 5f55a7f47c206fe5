/*
 * Builds one row of gear buttons when the component wakes, one per entry in items. The player's
 * pick is stored through SaveManager as a 1-based level under myDatakey, so a saved 0 means
 * nothing is picked. Pressing a button selects it and deselects all others, and show() highlights
 * the saved pick again.
 */
using UnityEngine;

/// <summary>
/// A container class for storing info about one "row" in the gear shop.
/// </summary>
public class GearShopRow : MonoBehaviour {

	[SerializeField] int y;
	[SerializeField] PEvent myEvent;
	[SerializeField] string myDatakey;

	[SerializeField] GearShopWeapon[] items;
	T2DGearButton[] buttons;

	int currentLevel;
	float spacing = 50f;

	void Awake()
	{
		load();
	}

	private void load()
	{
		Vector3 pos = new Vector3(-250, y, 0);
		buttons = new T2DGearButton[items.Length];

		for(int i = 0; i < items.Length; i++)
		{
			T2DGearButton btn = gameObject.AddComponent<T2DGearButton>();
			btn.setEntity(T2DSpriteFrames.getFrame(22),80,80);
			btn.setPosition(pos);
			btn.setLabel(items[i].itemName.ToString());
			btn.setPrizeLabel(items[i].prize.ToString());
			buttons[i] = btn;

			btn.setEvent(new PEventObject(myEvent));

			// Buttons are 80 wide, so each step is 130: x runs -250, -120, 10 and so on.
			pos.x += btn.getWidth() + spacing;

			btn.tweenIn();

			btn.selected += onButtonPress;
		}

		currentLevel = SaveManager.loadValueInt(myDatakey);
	}

	public void show()
	{
		// The clamp keeps stale levels in range: level 5 with three buttons selects index 2.
		int targetIndex = Mathf.Clamp(currentLevel -1, 0, buttons.Length-1);

		if(currentLevel > 0) buttons[targetIndex].setSelected();
	}

	private void onButtonPress(T2DGearButton _selected)
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			T2DGearButton btn = buttons[i];

			if(btn == _selected)
			{
				SaveSelection(i+1);
				btn.setSelected();
			}
			else
			{
				btn.deselect();
			}
		}
	}

	private void SaveSelection(int index)
	{
		currentLevel = index;
		SaveManager.saveValue(myDatakey, index);
	}

	public void hide()
	{

	}

	void OnDestroy()
	{
		for(int i = 0; i < buttons.Length; i++)
		{
			buttons[i].selected -= onButtonPress;
			T2D.safeDestroy(ref buttons[i]);
		}
	}
	
}
