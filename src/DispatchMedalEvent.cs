/*
 * Builds a BuzzEffects medal event in Set. Each time DispatchEvent runs, it dispatches that event
 * and plays an iTween punch-scale on this object. MedalPressedPEventObject carries the buzz type,
 * an empty text and the Transform passed as positioning.
 */
using UnityEngine;

public class DispatchMedalEvent : MonoBehaviour {
	private PEventObject m_event;
	
	private Vector3 bounceScale = new Vector3(0.1f,0.07f,0);
	private float   duration    = 1f;
	
	public void Set(Transform _positioning, BuzzType _buzzType){
		m_event = new MedalPressedPEventObject(PEvent.BuzzEffects, _buzzType,string.Empty, _positioning);
	}
	
	/// <summary>
	/// Takes a Button3D so it matches the button event delegates; Set must run first to build
	/// m_event.
	/// </summary>
	public void DispatchEvent(Button3D _button){
		Lantalin.dispatchEvent(m_event);
		PunchScale();
	}
	
	public void SetScale(Vector3 _scale)  {
		bounceScale = _scale;
	}
	
	public void SetDuration(float _duration){
		duration = _duration;
	}
	public void PunchScale() {
		iTween.PunchScale(gameObject, bounceScale,duration);
	}
	
	/// <summary>
	/// Stops this object's running tweens as it is destroyed.
	/// </summary>
	public void OnDestroy() {
		iTween.Stop(gameObject);
	}
}

public class MedalPressedPEventObject : PEventObject{
	public BuzzType buzzType;
	public Transform position;
	public string text;
	
	public MedalPressedPEventObject(PEvent _event, BuzzType _buzzType, string _text, Transform sender) : base(_event){
		buzzType = _buzzType;
		position = sender;
		text = _text;
	}
}
