using System;
using UnityEngine;

/// <summary>
/// Counts destroyed props of one PropType by listening to the static BaseProp.PropDestroyed event.
/// When the count reaches required, it runs the reward delegate, raises comboCompleteEvent and
/// starts over from zero. Until then, it shows a meter with the progress so far.
/// </summary>
public class ComboPropDestruction : MonoBehaviour 
{
	
	public static event Action<ComboPropDestruction> comboCompleteEvent;

	Action rewardDelegate;
	public PropType typeRequired { get; private set;}
	public int required { get; private set;}
	public int pickedUpAlready { get; private set;}

	[SerializeField]
	GameObject meterPipPrefab;
	
	public void Awake()
	{
		required = 3;
		pickedUpAlready = 0;
		initialize();
	}


	public void setCombo(PropType _typeRequired, int _requirement, Action _rewardDelegate)
	{
		typeRequired = _typeRequired;
		required = _requirement;
		rewardDelegate = _rewardDelegate;
	}

	public void initialize()
	{
		// Removing before adding keeps repeated calls from subscribing twice, which would count
		// each prop twice.
		BaseProp.PropDestroyed -= addToCombo;
		BaseProp.PropDestroyed += addToCombo;
	}
	
	private void addToCombo( BaseProp _prop )
	{
		PropTypeComponent _comp = _prop.GetComponent<PropTypeComponent>();
		if(_comp == null)
		{
			return;
		}
		PropType _type = _comp.myType;
		if(_type == typeRequired)
		{
			pickedUpAlready ++;
			// With required 3, the first two matching props show the meter at 1/3 and 2/3. The
			// third runs the reward and resets the count.
			if(pickedUpAlready >= required)
			{
				if(rewardDelegate != null)
				{
					rewardDelegate();
				}
				if(comboCompleteEvent!=null)
				{
					comboCompleteEvent(this);
				}
				pickedUpAlready = 0;
			}
			else
			{
				SceneComboMeter.show(meterPipPrefab,_prop.transform.position,pickedUpAlready,required);
			}
		}
	}
	
	public void clear() 
	{
		// The static event holds a reference to this instance, so unsubscribing stops a destroyed
		// component from still receiving props.
		BaseProp.PropDestroyed -= addToCombo;
		rewardDelegate = null;
	}
	
	public void destroy() 
	{
		// Removes only this component, not its game object.
		GameObject.Destroy(this);
	}
	
	public void OnDestroy()
	{
		clear();
	}
	
	public void OnExitIngame()
	{
		destroy();
	}
}
