/*
 * Shows a gold sample of letters, digits and symbols 0.4s after the menu exits, then lets each tap
 * or click redraw it one step larger. The coroutine arms the tap flag only once the string exists
 * and Update disarms it on a tap, so taps during the 0.4s delay are ignored.
 */
using UnityEngine;
using System.Collections;

public class FontTestModule : AbstractModule 
{
	private float testFontScale = 0.4f;
	private T2DString test;
	private bool touchesChangeFontTestText;
	
	public override void handleEvent (PEventObject thisEvent)
	{
		PEvent pEvent = thisEvent.m_event;
		
		switch(pEvent)
		{
			//determine which event is passed in and call the required method below
			case PEvent.ExitMenu:
				StartCoroutine(fontTest());
				break;		
		}
	}
	
	private IEnumerator fontTest(float _scale = 0.4f)
	{
		yield return new WaitForSeconds(0.4f);
		// Removes the previous sample before drawing the new one, so only one sample is shown at a
		// time.
		T2D.safeDestroy(ref test);
		touchesChangeFontTestText = true;
		test = T2DString.createString<T2DString>
			("A B C D E F G H I J K L\n\nM N O P Q R S T U V W X Y Z\n\n1 2 3 4 5 6 7 8 9 0 . , - $\n\n: ! ? + *", 
				Vector3.zero, _scale, FAlign.CENTER, FAlign.CENTER, FontColor.Gold);
		
		test.scaleIn();
	}
	
	public void Update()
	{
		if(!touchesChangeFontTestText)
		{
			return;
		}
		
		// && binds tighter than ||, so either a new first touch or a left mouse press counts.
		if(Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
		{
			touchesChangeFontTestText = false;
			StopAllCoroutines();
	
			// From 0.4 the scale steps 0.5, 0.6 and so on; once it reaches 1 the next tap drops it
			// to 0.1.
			if(testFontScale >= 1f)
			{
				testFontScale = 0.1f;	
			}
			else
			{
				testFontScale += 0.1f;	
			}
			
			StartCoroutine(fontTest(testFontScale));
		}
	}
	
}
