/*
 * Turns movement, look and attack commands into calls on the sibling PlayerMovement,
 * PlayerAnimations and current Weapon. The attacking and moving flags decide whether the walk or
 * idle animation follows a step, a stop or a finished attack. The weapon's AttackCompleted
 * callback chains queued combo attacks. Frenzy disables normal attacks and rotation, and the
 * double-size bonus scales the character up and down with iTween.
 */
using System;
using System.Collections;
using UnityEngine;

public class PlayerCharacter : MonoBehaviour
{
	public event Action attackEvent;
	
	private PlayerAnimations animations;
	private PlayerMovement movement;
	private Weapon currentWeapon;
	private PlayerWeaponSelector weaponSelector;
	private bool attacking;
	private bool moving;	
	
	private Hashtable tweenLargeArgs;
	private Hashtable tweenSmallArgs;
	
	private ToggleTrailRenderer trail;
	
	private void Awake()
	{
		// Both tweens share the name sizeTween and ignore time scale; growing reaches 1.5× scale
		// in 1 s and shrinking returns to 1× in 0.7 s, both with elastic easing.
		tweenLargeArgs = new Hashtable();
		tweenSmallArgs = new Hashtable();
		tweenLargeArgs.Add("scale",Vector3.one*1.5f);
		tweenSmallArgs.Add("scale",Vector3.one);
		
		tweenLargeArgs.Add("ignoretimescale",true);
		tweenSmallArgs.Add("ignoretimescale",true);
		
		tweenLargeArgs.Add("time",1.0f);
		tweenSmallArgs.Add("time",0.7f);
		
		tweenLargeArgs.Add("easetype",iTween.EaseType.elastic);
		tweenSmallArgs.Add("easetype",iTween.EaseType.elastic);
		
		tweenLargeArgs.Add("name","sizeTween");
		tweenSmallArgs.Add("name","sizeTween");
			
		
		weaponSelector = GetComponentInChildren<PlayerWeaponSelector>();
		animations = GetComponent<PlayerAnimations>();
		movement = GetComponent<PlayerMovement>();
		
		CollectableDoubleSize.BonusSizeStarted += onSuperSize;
		CollectableDoubleSize.BonusSizeEnded += onsuperSizeEnded;
	}
	
	private void onSuperSize(){
		// Stopping any running tween first keeps a grow and a shrink from fighting over the scale.
		iTween.Stop(this.gameObject);
		iTween.ScaleTo(gameObject,tweenLargeArgs);
	}
	
	private void onsuperSizeEnded(){Debug.Log("end supersize");
		// The shrink is skipped while the object is inactive.
		if(gameObject != null && gameObject.active){
		iTween.Stop(this.gameObject);
		iTween.ScaleTo(gameObject,tweenSmallArgs);
		}
	}
	
	
		
	private void Start(){
		Frenzy.FrenzyStarted += onFrenzyEnter;
		Frenzy.FrenzyEnded += onFrenzyEnd;
	}
	
	private void OnDestroy(){
		if(currentWeapon != null){
			currentWeapon.AttackCompleted -= onAttackCompleted;
		}
		Debug.Log("onDestroy");
		iTween.Stop(this.gameObject);
		
		
		Frenzy.FrenzyStarted -= onFrenzyEnter;
		Frenzy.FrenzyEnded -= onFrenzyEnd;
		CollectableDoubleSize.BonusSizeStarted -= onSuperSize;
		CollectableDoubleSize.BonusSizeEnded -= onsuperSizeEnded;
	}
	
	public void SetWeapon(string weapon) {
		RemoveWeapon();
		// The weapon returned here gets the damage points, the handler and the trail; the old one
		// is still among the children until the end of the frame.
		currentWeapon = weaponSelector.addWeapon(weapon);
		currentWeapon.BindDamagePointsToPlayer(transform);
		currentWeapon.AttackCompleted += onAttackCompleted;
		
		// Attack and the frenzy handlers call trail without a null check, so SetWeapon must have
		// run with a weapon that carries a ToggleTrailRenderer.
		trail = currentWeapon.GetComponentInChildren<ToggleTrailRenderer>();
	}
	
	public void RemoveWeapon(){
		if (currentWeapon != null) {
			currentWeapon.AttackCompleted -= onAttackCompleted;
			trail = null;
			Destroy(currentWeapon.gameObject);
			currentWeapon = null;
		}
	}
	
	public void Attack() {
		Attack(false);
	}
	
	public void Attack(bool Combo) {
		// During frenzy the whole call is ignored, including the swing animation and attackEvent.
		if (!Frenzy.isInFrenzy()) {
			attacking = true;
			trail.toggleTrailRenderer(true);
			
			
			if (Combo) {
				currentWeapon.ComboAttack();
			} else {
				currentWeapon.Attack();
			}
			
			// The weapon decides whether the player may walk during this swing; onAttackCompleted
			// restores movement.
			movement.canMove = currentWeapon.allowMovement();
		
		animations.swingOnce(currentWeapon);
		
		// GameModule listens here to hide the attack hint after the first attack.
		if(attackEvent != null){
			attackEvent();
		}
		}
	}
	
	public void Move(Vector3 _direction) {
		movement.startMoving(_direction);
		
		// startMoving runs on every call, but the walk animation starts only on the change from
		// standing and never mid-swing; onAttackCompleted picks walk or idle afterwards.
		if (!moving && !attacking) {
			moving = true;
			animations.walk();
		}
	}
	
	public void Stop() {
		moving = false;
		movement.stopMoving();
		
		if (!attacking) {
			animations.idle();
		}
	}
	
	public void Look(Vector3 _rotation) {
		movement.setRotation(_rotation);
	}
	
	private void onFrenzyEnter(){
		
		trail.toggleTrailRenderer(true);
			
		currentWeapon.enableFrenzyAttack(true);
		// The running swing is aborted and attacking is cleared, so Move and Stop can change
		// animations again once frenzy ends.
		currentWeapon.AbortAttack();
		attacking = false;
		
		movement.canMove = true;
		movement.canRotate = false;
	}
	
	private void onFrenzyEnd(){
		trail.toggleTrailRenderer(false);
		currentWeapon.enableFrenzyAttack(false);
		movement.canRotate = true;
		// PlayerAnimations picks no clip when frenzy ends, so walk or idle is chosen here from the
		// moving flag.
		if (moving) {
			animations.walk();
		} else {
			animations.idle();
		}
	}
	
	private void onAttackCompleted(bool hasQueuedAttacks) {
		movement.canMove = true;
		if (Frenzy.isInFrenzy()) {
			currentWeapon.AbortAttack();
		} else {
			
			trail.toggleTrailRenderer(false);
			attacking = false;
			// A queued attack chains straight into a combo swing instead of returning to walk or
			// idle.
			if (hasQueuedAttacks) {
				Attack(true);
			} else if (moving) {
				animations.walk();
			} else {
				animations.idle();
			}
		}
	}
}
