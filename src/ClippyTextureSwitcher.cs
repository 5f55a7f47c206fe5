/*
 * Caches the first Renderer on this object or its children in Awake, then swaps its material or
 * main texture on request.
 */
using UnityEngine;

public class ClippyTextureSwitcher : MonoBehaviour {
	Renderer m_renderer;
	
	public void Awake () {
		m_renderer = gameObject.GetComponentInChildren<Renderer>();
	}
	
	public void SetMaterial (Material _material) {
		m_renderer.material = _material;
	}
	
	public void SetTexture (Texture2D _texture) {
		m_renderer.material.mainTexture = _texture;
	}
}
