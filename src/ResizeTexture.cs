/*
 * Stretches the GUITexture's pixel inset over the whole screen once at start: width and height
 * take the current screen size, and both offsets are set to zero.
 */
using UnityEngine;

[System.Serializable]
public class ResizeTexture : MonoBehaviour {

   public void Start()
   {
	// We want to stretch over full screen so use current width and height
	int w = Screen.width;
	// Each field is changed on a copy of the inset and assigned back, because Rect is a struct and
	// reading pixelInset returns a copy.
	Rect widthInset = gameObject.GetComponent<GUITexture>().pixelInset;
	widthInset.width = w;
	gameObject.GetComponent<GUITexture>().pixelInset = widthInset;
	int h = Screen.height;
	
	Rect heightInset = gameObject.GetComponent<GUITexture>().pixelInset;
	heightInset.height = h;
	gameObject.GetComponent<GUITexture>().pixelInset = heightInset;
	
	int left = 0;
	Rect leftInset = gameObject.GetComponent<GUITexture>().pixelInset;
	leftInset.x = left;
	gameObject.GetComponent<GUITexture>().pixelInset = leftInset;
	int bottom = 0;
	Rect bottomInset = gameObject.GetComponent<GUITexture>().pixelInset;
	bottomInset.y = bottom;
	gameObject.GetComponent<GUITexture>().pixelInset = bottomInset;
   }
   
   public void Update(){}
   
   
}
