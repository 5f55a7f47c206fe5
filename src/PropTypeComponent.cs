using UnityEngine;

/// <summary>
/// Tags a prop with a PropType that combo counting reads.
/// </summary>
public class PropTypeComponent : MonoBehaviour
{
	public PropType myType;
}
