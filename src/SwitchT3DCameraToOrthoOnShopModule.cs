/*
 * Sets the 3D camera to orthographic while the shop is open and to perspective in the coin store
 * or outside the shop.
 */
using UnityEngine;
using System.Collections;

public class SwitchT3DCameraToOrthoOnShopModule : AbstractModule {
	private Camera camera3d;

	public override void Awake() {
		camera3d = T3D.getCamera();
		base.Awake();
	}

	public override void handleEvent (PEventObject thisEvent) {
		switch(thisEvent.m_event) {
		case PEvent.OpenStoreKit:
		case PEvent.ExitShop:
			StopAllCoroutines();
			camera3d.orthographic = false;
		break;

		case PEvent.CloseStoreKit:
			StopAllCoroutines();
			// Returns to orthographic after 0.35 s; each case stops coroutines so a pending switch
			// can't override a later event.
			StartCoroutine(switchDelayed(.35f, true));
		break;

		case PEvent.EnterShop:
			StopAllCoroutines();
			camera3d.orthographic = true;
		break;
		}
	}

	private IEnumerator switchDelayed(float delay, bool _isortho) {
		yield return new WaitForSeconds(delay);
		camera3d.orthographic = _isortho;
	}
}
