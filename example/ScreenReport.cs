using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// What the screen shows, as text: the state, every live string, and every 2D and 3D button,
/// each with its screen position in pixels.
/// </summary>
public static class ScreenReport
{
	public static string describe()
	{
		StringBuilder report = new StringBuilder();
		report.AppendLine("state " + Lantalin.instance.state);

		// A string whose glyphs were removed or faded out is not on the screen.
		Sprite[] sprites = T2D.fontEngine.m_spriteEngine.m_sprites;
		foreach(KeyValuePair<int, string> text in T2D.fontEngine.m_texts)
		{
			Sprite anchor = sprites[text.Key];
			if(anchor.alive && anchor.invisible && anchor.parent == -1 && anchor.color.a > 0f)
			{
				report.AppendLine("text \"" + text.Value.Replace("\n", "\\n") + "\" at " + pixels(Camera.main, anchor.globalPos));
			}
		}

		FEntityEngine entities = T2D.entityEngine;
		for(int i = 0; i < entities.m_entities.Length; i++)
		{
			if(entities.m_entities[i].alive && entities.m_entities[i].hasLogicObject)
			{
				report.AppendLine("button " + entities.m_entities[i].logicObject.GetType().Name + " at " + pixels(Camera.main, entities.m_entities[i].position));
			}
		}

		foreach(MonoBehaviour button in Object.FindObjectsOfType(typeof(T3DButton)))
		{
			report.AppendLine(describe3D(button));
		}
		foreach(MonoBehaviour button in Object.FindObjectsOfType(typeof(Button3D)))
		{
			report.AppendLine(describe3D(button));
		}
		return report.ToString();
	}

	/// <summary>
	/// A 3D button is touched through its collider, so its middle is where to tap.
	/// </summary>
	static string describe3D(MonoBehaviour _button)
	{
		Collider area = _button.collider;
		Vector3 middle = area != null ? area.bounds.center : _button.transform.position;
		return "3D button " + _button.GetType().Name + " " + _button.gameObject.name + " at " + pixels(T3D.getCamera(), middle);
	}

	static string pixels(Camera _camera, Vector3 _world)
	{
		Vector3 screen = _camera.WorldToScreenPoint(_world);
		return Mathf.RoundToInt(screen.x) + " " + Mathf.RoundToInt(screen.y);
	}
}
