using UnityEngine;

/// <summary>
/// One-shot effects, spawned through EffectLibrary from the prefab named like the effect type.
/// Positions are in the 2D UI camera's world.
/// </summary>
public static class VisualEffects
{
	public enum OneShotEffectType
	{
		xploTransition,
		weaponStars
	}

	public static GameObject CreateEffect(OneShotEffectType _type, Vector3 _position)
	{
		return EffectLibrary.getObject(_type.ToString(), _position);
	}

	/// <summary>
	/// Takes a viewport point (0 to 1 on both axes) and spawns the effect there on the UI camera.
	/// </summary>
	public static GameObject CreateT2DEffect(OneShotEffectType _type, Vector2 _viewportPoint)
	{
		Vector3 position = Lantalin.uiCamera.ViewportToWorldPoint(new Vector3(_viewportPoint.x, _viewportPoint.y, 1));
		position.z = 0;
		return CreateEffect(_type, position);
	}
}
