/*
 * Creates the lesson board at start and parks it at z = -100, moves it to its display position
 * when a tutorial starts, and parks it again one second after the tutorial is done.
 */
using System.Collections;
using UnityEngine;

public class LessonBoardModule : AbstractModule 
{
	private Vector3 position, storagePosition;
	private Transform m_instance;
	
	private void Awake()
	{
		base.Awake();

		position = new Vector3(0.0f, 2.183f, 2.029f);

		// Same x and y as the display position; only z differs.
		storagePosition = position;
		storagePosition.z = -100.0f;
		
		m_instance = T3D.instantiate("LessonBoard").transform;
		m_instance.position = storagePosition;
	}

	#region Position
	
	void OnTutorialStarted()
	{
		m_instance.position = position;
	}
	
	void OnTutorialComplete()
	{
		StartCoroutine(SetPosition());
	}
	
	IEnumerator SetPosition()
	{
		yield return new WaitForSeconds(1f);
		
		OnAnimationComplete();
	}
	
	void OnAnimationComplete()
	{
		m_instance.position = storagePosition;
	}
	
	#endregion

	public override void handleEvent (PEventObject thisEvent)
	{
		switch (thisEvent.m_event)
		{
		case PEvent.EnterTutorial:
			OnTutorialStarted();break;
		case PEvent.TutorialDone:
			OnTutorialComplete();break;
		}
	}
}
