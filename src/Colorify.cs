using UnityEngine;

/// <summary>
/// Cross-fades the renderer's material colour from its starting value through each entry of colors
/// in order. It stops after the last entry.
/// </summary>
public class Colorify : MonoBehaviour
{
	public Color[] colors;

	public float timePerColor = 1.0f;
	string shaderColorName = "_Color";

	Color colorNew;
	Color colorOld;

	int colorIndex;
	float colorFactorNew;
	float colorFactorOld = 1.0f;

	float timeStep = 0.1f;

	void Start()
	{
		colorIndex = 0;
		colorOld = renderer.material.GetColor(shaderColorName);
		if (colors.Length > colorIndex)
		{
			colorNew = colors[colorIndex];
		}
		colorFactorNew = 0f;
		colorFactorOld = 1f;
		
		// The step is per frame, not per second. With timePerColor 1 it is about 0.0167, so a fade
		// lasts 60 frames, which is one second only at 60 frames per second.
		timeStep = 1f / (60f * timePerColor);
	}

	void Update()
	{
		// Covers both an empty array and the end of the sequence, so the final colour stays on the
		// material.
		if(colorIndex >= colors.Length)
		{
			return;
		}
		if(colorFactorNew < 1.0f)
		{
			colorFactorNew += timeStep;
			colorFactorOld = 1.0f - colorFactorNew;
			Color colorToSet = new Color(colorFactorNew * colorNew.r + colorFactorOld * colorOld.r	,colorFactorNew * colorNew.g + colorFactorOld * colorOld.g,colorFactorNew * colorNew.b + colorFactorOld * colorOld.b,colorFactorNew * colorNew.a + colorFactorOld * colorOld.a);
			renderer.material.SetColor(shaderColorName, colorToSet);
		}
		else
		{
			colorIndex ++;
			// The next fade starts from the colour that was just reached.
			colorOld = colorNew;
			if (colors.Length > colorIndex)
			{
				colorNew = colors[colorIndex];
			}
			colorFactorNew = 0f;
			colorFactorOld = 1f;
		}
	}
}
