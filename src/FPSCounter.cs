/*
 * Draws a smoothed frame rate in the top-left corner on each GUI pass.
 */
using UnityEngine;
using UnityEngine.UI;

/*
 * Attach this script to a GameObject to display frame rate on screen.
 */
public class FPSCounter : MonoBehaviour
{

	public bool SetTargetFrameRate = true;
	float deltaTime = 0.0f;

	void Start()
	{
	}

	void Update()
	{
		// Moves 10% toward the latest unscaled frame time, so 0.01 with a 0.02 frame becomes
		// 0.011.
		deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
	}

	void OnGUI()
	{
		int w = Screen.width, h = Screen.height;

		GUIStyle style = new GUIStyle();

		Rect rect = new Rect(0, 0, w, h * 2 / 100);
		style.alignment = TextAnchor.UpperLeft;
		style.fontSize = h * 2 / 100;
		style.normal.textColor = new Color(1f, 1f, 1f, 1.0f);
		float fps = 1.0f / deltaTime;
		string text = Mathf.RoundToInt(fps).ToString() + " fps";
		GUI.Label(rect, text, style);
	}
}
