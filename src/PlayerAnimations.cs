/*
 * Drives the player's legacy Animation component. It splits the mesh's clips into attack clips and
 * movement clips, crossfades to a looping walk or idle clip, and plays weapon swings and the
 * frenzy whirlwind. Speed events from the sibling PlayerSpeed set the playback speed of each
 * group, and the double-size bonus slows the movement clips further. A frenzy flag set by the
 * Frenzy events blocks walk and idle crossfades until it is cleared.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerAnimations : MonoBehaviour {
	
	private enum AnimationListSelection {
		All, AttackOnly, SpeedOnly
	}
	
	private enum SelectionOption {
		Any, OnlyListed, ExcludingListed
	}
	
	/// <summary>
	/// Clips with these names get the attack speed; every other clip except Idle gets the movement
	/// speed.
	/// </summary>
	private static readonly List<string> ATTACK_ANIMATION_LIST = new List<string> {"Swing1", "Swing2", "Swing3", "Baseball1", "Baseball2", "Baseball3", "Hammer1", "Hammer2", "Hammer3", "Lightblade1", "Lightblade2", "Lightblade3", "Axe1", "Axe2", "Axe3"} ;
	
	[SerializeField]
	private GameObject animatedMesh;
	
	private AnimationState attackAnimation;
	private AnimationState IdleAnimationState;
	
	private bool frenzy;
	private bool isSwinging;
	
	private List<AnimationState> speedOnlyStates;
	private List<AnimationState> attackOnlyStates;
	
	private float sizeMultiplier = 1.0f;
	private float speedModifier = 1.0f;
	private PlayerSpeed speedControl;
	
	private void Awake()
	{
		Frenzy.FrenzyStarted += OnFrenzyEnter;
		Frenzy.FrenzyEnded += OnFrenzyEnd;
		speedControl = GetComponent<PlayerSpeed>();
		speedControl.attackAnimationSpeedChange -= onAttackSpeedChange;
		speedControl.attackAnimationSpeedChange += onAttackSpeedChange;
		speedControl.movementAnimationSpeedChange -= onMovementSpeedChange;
		speedControl.movementAnimationSpeedChange += onMovementSpeedChange;
		
		CollectableDoubleSize.BonusSizeStarted += onSuperSizeStarted;
		CollectableDoubleSize.BonusSizeEnded += onSuperSizeEnded;
	}
	
	private void setStates()
	{
		speedOnlyStates = new List<AnimationState>();
		attackOnlyStates = new List<AnimationState>();
		
		// Idle goes into neither list, so its playback speed is never changed here.
		foreach(AnimationState item in animatedMesh.animation){
			if(item.name != "Idle"){
				if(ATTACK_ANIMATION_LIST.Contains(item.name)){
					attackOnlyStates.Add(item);
				}else{
					speedOnlyStates.Add(item);
				}
			}
		}
	}
	
	private void Start()
	{
		// The Once default is set first, so swings play once, then Idle, WalkForward and Whirlwind
		// are overridden to Loop.
		animatedMesh.animation.wrapMode = WrapMode.Once;
		gameObject.BroadcastMessage("enableWeapon",false,SendMessageOptions.DontRequireReceiver);
		
		animatedMesh.animation["Idle"].wrapMode = WrapMode.Loop;
		animatedMesh.animation["WalkForward"].wrapMode = WrapMode.Loop;
		animatedMesh.animation["Whirlwind"].wrapMode = WrapMode.Loop;
		setStates();
	}
	
	private void OnDestroy(){
		speedControl.attackAnimationSpeedChange -= onAttackSpeedChange;
		speedControl.movementAnimationSpeedChange -= onMovementSpeedChange;

			CollectableDoubleSize.BonusSizeStarted -= onSuperSizeStarted;
			CollectableDoubleSize.BonusSizeEnded -= onSuperSizeEnded;
		
		Frenzy.FrenzyStarted -= OnFrenzyEnter;
		Frenzy.FrenzyEnded -= OnFrenzyEnd;
	}

	public void walk () {
		// The target clip is stored first, so it is recorded even when a swing or frenzy blocks
		// the crossfade.
		IdleAnimationState = animatedMesh.animation["WalkForward"];
		if (isSwinging || frenzy) {
			return;
		}
		moveToIdleState();
	}
	
	public void idle () {
		IdleAnimationState = animatedMesh.animation["Idle"];
		if (isSwinging || frenzy) {
			return;
		}
		moveToIdleState();
	}
	
	public void swingOnce(Weapon _weapon) {
		// Plays the weapon's current clip by name, replacing what is playing in that layer; when
		// the weapon has no current clip, nothing changes.
		if(_weapon.currentAnimation() != null){
		animatedMesh.animation.Play(_weapon.currentAnimation().name);		
		}
	}
	
	private void moveToIdleState()
	{
		if (frenzy) {
			return;
		}
   		animatedMesh.animation.CrossFade(IdleAnimationState.name);
	}
	
	/// <summary>
	/// AttackOnly sets the attack clips to the multiplier as given, while SpeedOnly also scales the
	/// movement clips by sizeMultiplier.
	/// </summary>
	private void setSpeedMultiplierForAnimations(float _multiplier, AnimationListSelection _option) {
		if (_option == AnimationListSelection.AttackOnly) {
			updateAnimationSpeed(attackOnlyStates, _multiplier);
		}
		if (_option == AnimationListSelection.SpeedOnly) {
			updateAnimationSpeed(speedOnlyStates, _multiplier*sizeMultiplier);
		}
	}
	
	private void updateAnimationSpeed(List<AnimationState> states, float multiplier){
		for(int i = states.Count-1; i > -1 ; i--){
				states[i].speed = multiplier;
		}
	}
	
	private void updateSpeedMultipliers()
	{
		updateAnimationSpeed(speedOnlyStates, speedModifier*sizeMultiplier);
	}
	
	private void onAttackSpeedChange(float _speedModifier){
		setSpeedMultiplierForAnimations(_speedModifier, AnimationListSelection.AttackOnly);
	}
	
	private void onMovementSpeedChange(float _speedModifier){
		// Stored so that a later size change can apply it again through updateSpeedMultipliers.
		speedModifier = _speedModifier;
		setSpeedMultiplierForAnimations(_speedModifier, AnimationListSelection.SpeedOnly);
	}
	
	private void onSuperSizeStarted(){
		// Example: with a movement modifier of 1.2, movement clips play at 1.2 × 0.6667 ≈ 0.8
		// while the bonus lasts.
		sizeMultiplier = 0.6667f;
		updateSpeedMultipliers();
	}
	
	private void onSuperSizeEnded(){
		sizeMultiplier = 1.0f;
		updateSpeedMultipliers();
	}
	
	private void OnFrenzyEnter()
	{
		frenzy = true;
		// Whirlwind was set to loop in Start, and while frenzy is set, walk and idle do not
		// crossfade away from it.
		animatedMesh.animation.Play("Whirlwind");
	}
	
	private void OnFrenzyEnd()
	{
		// No clip is chosen here; PlayerCharacter's frenzy-end handler calls walk or idle, which
		// only crossfade once this flag is false.
		frenzy = false;
	}
}
