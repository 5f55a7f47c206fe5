/*
 * Shows one buyable upgrade and stores its level under itemName. The prize array holds one price
 * per level, so its last index is the maximum level. The tap button and price tag exist only while
 * the upgrade is below that level. GearShopModule checks and charges getPrize, then calls Buy,
 * which raises the level, saves it and refreshes the labels.
 */
using UnityEngine;
using System;

[Serializable]
public class GearShopUpgrade : MonoBehaviour
{
	public string itemName;
	[SerializeField]
	public int[] prize;
	[SerializeField]
	public int myIndex; 

	private T3DEventActionButton myButton;
	private T2DString prizeTag;
	private T2DString levelTag;
	private int currentLevel;
	private int maxLevel;

	SelectionEffect effectObject;

	Vector3 m_position;
	Vector3 m_T2dPosition;
	
	void Start()
	{
		// With three prices, maxLevel is 2 and the label runs from "LEVEL 1/3" to "LEVEL 3/3".
		maxLevel = prize.Length - 1;

		setPosition3D(transform.position);

		if (itemName == null || itemName == String.Empty)
		{
			itemName = name;
			// Without a set itemName, the save key is the object name minus Unity's "(Clone)"
			// suffix, such as "UiCoffee".
			itemName = itemName.Replace("(Clone)", String.Empty);
		}
		currentLevel = SaveManager.loadValueInt(itemName);
		
		if (currentLevel < maxLevel)
		{
			showPrize();
			myButton = gameObject.AddComponent<T3DEventActionButton>();
			myButton.setEvent(new IntPEventObject(PEvent.UpgradeButtonPressed, myIndex));
		}
		
		showLevel();
	}

	public void setPosition3D (Vector3 _position)
	{
		m_position = _position;
		m_T2dPosition = Lantalin.ConvertT3DtoT2DPoint(m_position);
	}

	void showPrize()
	{
		T2D.safeDestroy(ref prizeTag);
		
		if (currentLevel < maxLevel)
		{
			prizeTag = T2D.createString("$" + getPrize().ToString(), m_T2dPosition + new Vector3(0, -95, 0), 0.45f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
			prizeTag.tweenIn();
		}
		
	}
	
	void showLevel()
	{
		T2D.safeDestroy(ref levelTag);
		string _text = "LEVEL " + (currentLevel + 1) + "/" + (maxLevel + 1);
		levelTag = T2D.createString(_text, m_T2dPosition + new Vector3(0, -75, 0), 0.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Silver);
		levelTag.tweenIn();
	}

	public int getPrize()
	{
		// At the maximum level this returns the last price, though no button remains to trigger
		// it.
		return prize[currentLevel];
	}

	public void Buy()
	{
		if (currentLevel == maxLevel) return;

		currentLevel++;
		// Reaching the top level removes the price tag and the button, so the upgrade can no
		// longer be tapped.
		if (currentLevel == maxLevel)
		{
			T2D.safeDestroy(ref prizeTag);
			if (myButton != null) Destroy(myButton);
		}
		SaveManager.saveValue(itemName, currentLevel);
		showLevel();
		showPrize();
		iTween.PunchScale(gameObject, new Vector3(1.2f, 1.2f, 1.2f), 0.7f);
		// Assumes the prefab has a child ParticleSystem.
		ParticleSystem myParticle = GetComponentInChildren<ParticleSystem>();
		myParticle.Play();
	}
	
	void OnDestroy ()
	{
		T2D.safeDestroy(ref prizeTag);
		T2D.safeDestroy(ref levelTag);
		if (myButton != null) Destroy(myButton);
	}
}
