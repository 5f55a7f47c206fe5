using UnityEngine;

/// <summary>
/// Switches the legacy particle emitter on or off in response to messages.
/// </summary>
public class EmitterController : MonoBehaviour
{
	void StartEmitting()
	{
		particleEmitter.emit = true;
	}

	void StopEmitting()
	{
		particleEmitter.emit = false;
	}
}
