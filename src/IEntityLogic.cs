/// <summary>
/// Logic attached to an entity: it holds its id and engine, and receives touch events.
/// </summary>
public interface IEntityLogic
{
	int entityId
	{
		get;
		set;
	}

	FEntityEngine entityEngine
	{
		get;
		set;
	}

	void handleTouch(TouchEventType eventType, bool touchStartedFromInside, int touchId);
}
