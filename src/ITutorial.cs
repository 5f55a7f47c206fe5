/*
 * Tutorial contract that exposes one parameterless task-completed event.
 */
using System;

public interface ITutorial
{
	event Action taskCompletedEvent;
}
