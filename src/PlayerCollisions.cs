/*
 * On hitting a Collectable-tagged object, retags it Collected so later hits skip it, then sends it
 * collect.
 */
using UnityEngine;

public class PlayerCollisions : MonoBehaviour
{
	public void OnControllerColliderHit( ControllerColliderHit _collision )
	{
		switch (_collision.gameObject.transform.tag)
		{
		case "Collectable":
			_collision.gameObject.tag = "Collected";
			_collision.gameObject.SendMessage( "collect", gameObject, SendMessageOptions.DontRequireReceiver );
			break;
		}
	}
}
