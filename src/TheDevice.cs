/*
 * Holds device settings as static fields with fixed defaults, plus a scale factor derived from the
 * screen size.
 */
using UnityEngine;

public class TheDevice : MonoBehaviour {
	
	public static int performanceTier = 4;
	public static bool smallScreenDevice = true;
	public static bool slowRenderer = true;
	public static bool debugSlowRenderer = false;
	
	/// <summary>
	/// The longer screen side is divided by 1024. A 2048-pixel side gives 2, and a 960-pixel side
	/// gives 0.9375.
	/// </summary>
	public static float m_screenScaleFactor = Mathf.Max(Screen.width, Screen.height)*0.0009765625f;
	/// <summary>
	/// Static initializers run in textual order, so the scale is already set when its inverse is
	/// computed.
	/// </summary>
	public static float m_screenInverseScaleFactor = 1f / TheDevice.m_screenScaleFactor;

	void Awake () {
	}
	
	private static bool lowQuality() {
		return false;
	}
}
