/*
 * Switches its object on before emitting and off again after length seconds. Calling Activate
 * again restarts that countdown.
 */
using System.Collections;
using UnityEngine;

public class ExploTransitionWakeUp : OneShotExplosion {
	
	public float length = 1;
	
	public override void Activate(Vector3 _position)
	{
		gameObject.active = true;
		
		StopAllCoroutines();
		StartCoroutine(Disable());
		
		base.Activate(_position);
	}
	
	private IEnumerator Disable()
	{
		yield return new WaitForSeconds(length);
		gameObject.active = false;
	}
}
