/*
 * Wraps three native iOS calls linked in through __Internal, and makes each call only when running
 * on the iPhone player.
 */
using UnityEngine;
using System.Runtime.InteropServices;

public static class UIKit {
	
	[DllImport ("__Internal")]
	private static extern void UIKit_AlertView(string title, string message, string cancelButtonTitle);
	
	[DllImport ("__Internal")]
	private static extern void UIKit_StartUIActivityIndicatorView(string title);

	[DllImport ("__Internal")]
	private static extern void UIKit_StopUIActivityIndicatorView();
	
	/// <summary>
	/// On any other platform, the editor included, the call returns without doing anything, so
	/// callers need no platform checks of their own.
	/// </summary>
	public static void alertView(string title, string message, string cancelButtonTitle) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UIKit_AlertView(title, message, cancelButtonTitle);
		}
	}
	
	public static void StartUIActivityIndicatorView (string title) {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UIKit_StartUIActivityIndicatorView (title);
		}
	}

	public static void StopUIActivityIndicatorView () {
		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			UIKit_StopUIActivityIndicatorView ();
		}
	}

}
