/*
 * Holds a static performance tier, starting at 3.
 */
using UnityEngine;

public class PmDeviceInfo : MonoBehaviour
{
		
	static public int performanceTier = 3;
		
}
