/*
 * Contract for movable objects: speed properties, start and stop calls for moving and rotating,
 * and direct position and rotation setters.
 */
using UnityEngine;

public interface IControllable
{
	float movingSpeed
	{
		get;
		set;
	}

	float rotatingSpeed
	{
		get;
		set;
	}

	void startMoving(Vector3 _direction);

	void stopMoving();

	void startRotating(Vector3 _rotation);

	void stopRotating();

	void setPosition(Vector3 _position);

	void setRotation(Vector3 _rotation);
}
