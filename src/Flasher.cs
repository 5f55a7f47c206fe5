using UnityEngine;
using System.Collections;

/// <summary>
/// Makes a character flash white or a tinted colour for 0.15 s, then restores the stored
/// non-flashing colour. The renderer comes from a child tagged CharacterModel, or else from the
/// object itself.
/// </summary>
public class Flasher : MonoBehaviour
{
	protected Renderer m_renderer;
	private Color m_color;

	private float m_changeColorBackToNormalTime = 0.15f;

	public Color getNonFlashingColor()
	{
		return m_color;
	}

	public void setNonFlashingColor(Color _color)
	{
		m_color = _color;
	}

	public void setRenderer(Renderer _renderer)
	{
		// Passing null keeps the current renderer but still reads its colour again as the
		// non-flashing colour.
		if(_renderer != null)
		{
			m_renderer = _renderer;
		}
		if(m_renderer != null)
		{
			m_color = m_renderer.material.color;
		}
	}

	protected virtual void getRenderer()
	{
		for(int i = 0; i < gameObject.transform.childCount; i++)
		{
			if(gameObject.transform.GetChild(i).tag == "CharacterModel")
			{
				// If several children carry the tag, the last one found wins.
				m_renderer = gameObject.transform.GetChild(i).GetComponentInChildren<Renderer>();
			}
		}
		if(m_renderer == null)
		{
			m_renderer = gameObject.renderer;
		}
	}

	public void flash()
	{
		if(m_renderer == null)
		{
			return;
		}
		m_renderer.material.color = Color.white;
		if(gameObject.active)
		{
			// Coroutines cannot start on an inactive object, so the colour is then only restored
			// later by flashBackNow.
			StartCoroutine(flashBack(m_changeColorBackToNormalTime));
		}
	}

	public void flashWithColor(Color _color)
	{
		if(m_renderer == null)
		{
			return;
		}
		// A half-and-half blend with alpha 1. For example, red (1,0,0) and blue (0,0,1) give
		// (0.5,0,0.5).
		m_renderer.material.color = new Color(0.5f*m_color.r+0.5f*_color.r,0.5f*m_color.g+0.5f*_color.g,0.5f*m_color.b+0.5f*_color.b);
		if(gameObject.active)
		{
			StartCoroutine(flashBack(m_changeColorBackToNormalTime));
		}
	}

	public IEnumerator flashBack(float _delayTime)
	{
		yield return new WaitForSeconds(_delayTime);
		if(gameObject.active)
		{
			m_renderer.material.color = m_color;
		}
	}

	public void flashBackNow()
	{
		if(gameObject.active && m_renderer != null && m_renderer.material != null)
		{
			m_renderer.material.color = m_color;
		}
	}
}
