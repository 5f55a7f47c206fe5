/*
 * Combines seven speed factors into a movement total and an attack-animation total and broadcasts
 * them through its three events. Every property setter, the slow-motion handler and Start
 * recompute the totals, so listeners such as PlayerAnimations receive a fresh value after each
 * change. Slow-motion and bonus-speed sources reach it through static events that are subscribed
 * in Awake and removed in OnDestroy.
 */
using System;
using UnityEngine;

public class PlayerSpeed : MonoBehaviour {
	
	public event Action<float> attackAnimationSpeedChange;
	public event Action<float> movementAnimationSpeedChange;
	public event Action<float> movementSpeedChange;
	
	private float m_bonusSpeedModifier = 1.0f;
    private float m_slowMotionModifier = 1.0f;
    private float m_sprintingModifier = 1.0f;
    private float m_weaponSpeedModifier = 1.0f;
	private float m_weaponMoveSpeedModifier = 1.0f;
	private float m_shoeSpeedModifier = 1.0f;
	private float m_sizeSpeedModifier = 1.0f;

	public float bonusSpeedModifier {
		get {
			return m_bonusSpeedModifier;
		}
		set {
			m_bonusSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float slowMotionModifier {
		get {
			return m_slowMotionModifier;
		}
		set {
			m_slowMotionModifier = value;
			recalculateTotals();
		}
	}
	
	public float sprintingModifier {
		get {
			return m_sprintingModifier;
		}
		set {
			m_sprintingModifier = value;
			recalculateTotals();
		}
	}
	
	public float weaponSpeedModifier{
		get {
			return m_weaponSpeedModifier;
		}
		set {
			m_weaponSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float weaponMoveSpeedModifier{
		get {
			return m_weaponMoveSpeedModifier;
		}
		set {
			m_weaponMoveSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float shoeSpeedModifier{
		get {
			return m_shoeSpeedModifier;
		}
		set {
			m_shoeSpeedModifier = value;
			recalculateTotals();
		}
	}
	
	public float sizeSpeedModifier{
		get {
			return m_sizeSpeedModifier;
		}
		set {
			m_sizeSpeedModifier = value;
			recalculateTotals();
		}
	}

	public void Awake() {
		initializeListeners();
	}
	
	public void Start()
	{
		recalculateTotals();	
	}

	
	public void initializeListeners()
	{
		// Removing before adding keeps one subscription each if initializeListeners is called
		// again.
		SloMo.timeFlowChanged -= onTimeScaleChange;
		SloMo.timeFlowChanged += onTimeScaleChange;
		
		CollectableDoubleSpeed.BonusSpeedStarted -= onBonusSpeedEnable;
		CollectableDoubleSpeed.BonusSpeedStarted += onBonusSpeedEnable;
		
		CollectableDoubleSpeed.BonusSpeedEnded -= onBonusSpeedDisable;
		CollectableDoubleSpeed.BonusSpeedEnded += onBonusSpeedDisable;
	}
	
	public void OnDestroy()
	{
		SloMo.timeFlowChanged -= onTimeScaleChange;
		CollectableDoubleSpeed.BonusSpeedStarted -= onBonusSpeedEnable;
		CollectableDoubleSpeed.BonusSpeedEnded -= onBonusSpeedDisable;
	}

	private void recalculateTotals() {
		// Example: bonus 1.5 and shoe 1.2 with the rest at 1 give 1.8 for both totals. A size
		// factor of 0.5 lowers movement to 0.9 while attack animation stays at 1.8, because
		// sprinting, weapon move and size count only toward movement, and weapon speed only toward
		// attacks.
		float totalMoveSpeedModifier = bonusSpeedModifier * slowMotionModifier * sprintingModifier * weaponMoveSpeedModifier * shoeSpeedModifier * sizeSpeedModifier;
		float totalAnimationSpeedModifier = bonusSpeedModifier * slowMotionModifier * weaponSpeedModifier * shoeSpeedModifier;
		
		if (attackAnimationSpeedChange != null) {
			attackAnimationSpeedChange(totalAnimationSpeedModifier);
		}
		if (movementAnimationSpeedChange != null) {
			// Movement animation and actual movement speed both receive the same movement total.
			movementAnimationSpeedChange(totalMoveSpeedModifier);
		}
		if (movementSpeedChange != null) {
			movementSpeedChange(totalMoveSpeedModifier);
		}
	}
	
	private void onTimeScaleChange(float _newTimeScale)
	{
		// A time scale of 0.5 gives a factor of 2, offsetting the slowdown, and a scale of 2 gives
		// 2. A scale of 0 takes the division branch and yields float infinity.
		if(_newTimeScale == 1f)
		{
			m_slowMotionModifier = 1f;
		}
		else if(_newTimeScale < 1f)
		{
			m_slowMotionModifier = 1/_newTimeScale;	
		}
		else{
			m_slowMotionModifier = 1f*_newTimeScale;	
		}
		
		recalculateTotals();
	}
	
	public void setSpeedModifier(int level)
	{
		// Levels 1 to 5 add 10% per level, up to 1.5, and any other level resets the factor to 1;
		// the property setter recomputes the totals.
		switch(level)
		{
			case 1:
			shoeSpeedModifier = 1.1f;
		break;
			case 2:
			shoeSpeedModifier = 1.2f;
			break;
			case 3:
			shoeSpeedModifier = 1.3f;
			break;
			case 4:
			shoeSpeedModifier = 1.4f;
			break;
			case 5:
			shoeSpeedModifier = 1.5f;
			break;
			default:
			shoeSpeedModifier = 1f;
			break;
			
		}
	}
	
	private void onBonusSpeedEnable()
	{
		bonusSpeedModifier = 1.5f;
	}
	
	private void onBonusSpeedDisable()
	{
		bonusSpeedModifier = 1f;
	}
	
}
