using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// What the screen shows, as text: the state, every live string, and every 2D and 3D button,
/// each with its screen position in pixels.
/// </summary>
public static class ScreenReport
{
	static readonly FieldInfo stringId = typeof(T2DString).GetField("stringID", BindingFlags.NonPublic | BindingFlags.Instance);

	public static string describe()
	{
		StringBuilder report = new StringBuilder();
		report.AppendLine("state " + Lantalin.instance.state);

		foreach(T2DString text in Object.FindObjectsOfType(typeof(T2DString)))
		{
			// A string whose glyphs were removed or faded out is not on the screen.
			int id = (int)stringId.GetValue(text);
			if(id == -1 || !T2D.fontEngine.m_spriteEngine.m_sprites[id].alive || T2D.fontEngine.m_spriteEngine.m_sprites[id].color.a <= 0f)
				continue;
			report.AppendLine("text \"" + text.getText().Replace("\n", "\\n") + "\" at " + pixels(Camera.main, text.getPosition()));
		}

		FEntityEngine entities = T2D.entityEngine;
		for(int i = 0; i < entities.m_entities.Length; i++)
		{
			if(entities.m_entities[i].alive && entities.m_entities[i].hasLogicObject)
			{
				report.AppendLine("button " + entities.m_entities[i].logicObject.GetType().Name + " at " + pixels(Camera.main, entities.m_entities[i].position));
			}
		}

		foreach(T3DButton button in Object.FindObjectsOfType(typeof(T3DButton)))
		{
			report.AppendLine("3D button " + button.GetType().Name + " " + button.gameObject.name + " at " + pixels(T3D.getCamera(), button.transform.position));
		}
		foreach(Button3D button in Object.FindObjectsOfType(typeof(Button3D)))
		{
			report.AppendLine("3D button " + button.GetType().Name + " " + button.gameObject.name + " at " + pixels(T3D.getCamera(), button.transform.position));
		}
		return report.ToString();
	}

	static string pixels(Camera _camera, Vector3 _world)
	{
		Vector3 screen = _camera.WorldToScreenPoint(_world);
		return Mathf.RoundToInt(screen.x) + " " + Mathf.RoundToInt(screen.y);
	}
}
