using UnityEngine;

public static class GUIHelper
{
	/// <summary>
	/// Turns fractions of the screen into pixels: 0.5, 0.5, 0.25, 0.1 on 1280 x 720 is 640, 360,
	/// 320, 72.
	/// </summary>
	public static Rect screenRect (float x, float y, float width, float height) {
		return new Rect(x * Screen.width, y * Screen.height, width * Screen.width, height * Screen.height);
	}
}
