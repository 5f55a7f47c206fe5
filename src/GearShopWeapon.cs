/*
 * Shows one weapon and its saved ownership. The number saved under itemName works as a tier: 0 or
 * less means locked, shown with a black tint and the buy price; 1 means bought and free to use;
 * above 1 means its activation price is charged. Start adds a tap button that sends myIndex to
 * GearShopModule, which decides whether to buy or select. The price tag is 2D text placed just
 * under the 3D object, created either at once or after a 1 s delay with a tween.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class GearShopWeapon : MonoBehaviour
{
	public string itemName;
	[SerializeField]
	public int prize;
	[SerializeField]
	int activatePrize;
	[SerializeField]
	public int myIndex;

	private Color lockedColor = Color.black;
	private Color unlockedColor = Color.white;
	Renderer m_renderer; // Locked status
	Material m_material;

	Vector3 defaultScale;
	private T2DString prizeTag;
	private T3DEventActionButton myButton;

	[SerializeField]
	private GameObject visualObject;

	// Effect when equipping
	SelectionEffect effectObject;

	
	void Awake()
	{
		effectObject = GetComponentInChildren<SelectionEffect>();
		defaultScale = visualObject.transform.localScale;
		m_renderer = visualObject.GetComponentInChildren<Renderer>();
		// Reading Renderer.material gives this object its own material copy, which is why
		// OnDestroy destroys it.
		m_material = m_renderer.material;
		m_material.color = lockedColor;

		if (itemName == null || itemName == String.Empty)
		{
			itemName = name;
			itemName = itemName.Replace("(Clone)", String.Empty);
			// For example, "UiBat(Clone)" becomes "Bat", the key GearShopModule.Awake writes.
			itemName = itemName.Replace("Ui", String.Empty);
		}

		effectObject.endSelected();
	}


	void Start()
	{
		myButton = gameObject.AddComponent<T3DEventActionButton>();
		myButton.setEvent(new IntPEventObject(PEvent.WeaponSelectButtonPressed, myIndex));

		if (isBought())
		{
			m_material.color = unlockedColor;
			
			if (getActivationPrize() > 0)
			{
				createPrizeTag("$" + activatePrize.ToString());
			}
			else
			{
				createPrizeTag("FREE", true);
			}
		} else
		{
			createPrizeTag(null, true);
		}
	}

	void createPrizeTag (string text = null, bool ignoreAnimateIn = false)
	{
		// A null text means the buy price.
		if (text == null) text = "$" + prize.ToString();
		
		T2D.safeDestroy(ref prizeTag);

		if (ignoreAnimateIn)
		{
			Vector3 _position = Lantalin.ConvertT3DtoT2DPoint(transform.position + new Vector3(0, -0.15f, 0));
			prizeTag = T2D.createString(text, _position, 0.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		} else
		{
			// The delayed path waits 1 s before showing the tag with a tween; the ignoreAnimateIn
			// path shows it at once with no tween.
			StartCoroutine(tweenInText(text));
		}
		
		

	}

	IEnumerator tweenInText (string text)
	{
		yield return new WaitForSeconds(1f);
		createAndTweentextIn(text);
	}

	void createAndTweentextIn(string text)
	{
		T2D.safeDestroy(ref prizeTag);
		Vector3 _position = Lantalin.ConvertT3DtoT2DPoint(transform.position + new Vector3(0, -0.15f, 0));
		prizeTag = T2D.createString(text, _position, 0.3f, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		prizeTag.tweenIn();
	}
	
	public void setBoughtSilent()
	{
		SaveManager.saveValue(itemName, true);
		T2D.safeDestroy(ref prizeTag);
		
		if (getActivationPrize() > 0)
		{
			createPrizeTag("$" + activatePrize.ToString());
		}
		else
		{
			createPrizeTag("FREE", true);
		}
		
	}
	
	public int getActivationPrize()
	{
		int _level = SaveManager.loadValueInt(itemName);
		if (_level > 1)
		{
			return activatePrize;
		} else
		{
			return 0;
		}
	}
	
	public bool isBought()
	{
		return (SaveManager.loadValueInt(itemName) > 0);
	}

	public void Buy()
	{
		T2D.safeDestroy(ref prizeTag);
		Lantalin.dispatchEvent(new MessagePEventObject(PEvent.EffectAudio, "WeaponUnlock"));
		if (effectObject != null)
		{
			effectObject.ExecuteUnlockEffect();
		}
		
		// Cancels any delayed tag still pending, so it cannot replace the "FREE" tag started
		// below.
		StopAllCoroutines();
		SaveManager.saveValue(itemName, 1);
		createPrizeTag("FREE");
	}

	public void Select()
	{
		effectObject.startSelected();
		visualObject.transform.localScale = defaultScale * 1.2f;
	}

	public void Deselect()
	{
		visualObject.transform.localScale = defaultScale;
		effectObject.endSelected();
	}
	
	void OnDestroy ()
	{
		StopAllCoroutines();
		T2D.safeDestroy(ref prizeTag);
		Destroy(m_material);
	}
}
