using UnityEngine;

[System.Serializable]
public class ResizeTexture : MonoBehaviour {

public ResizeTexture (){}

   /// <summary>
   /// Stretches the GUITexture to cover the whole screen from the bottom-left corner, once at
   /// start. It does not follow later changes in resolution.
   /// </summary>
   public void Start()
   {
	// We want to stretch over full screen so use current width and height
	int w = Screen.width;
	// Rect is a struct, so each edited copy has to be assigned back to pixelInset before it takes
	// effect.
	Rect r = gameObject.GetComponent<GUITexture>().pixelInset;
	r.width = w;
	float x;
	x = w;
	Rect z = r;
	gameObject.GetComponent<GUITexture>().pixelInset = z;
	r = z;
	int h = Screen.height;
	
	Rect s = gameObject.GetComponent<GUITexture>().pixelInset;
	s.height = h;
	float v;
	v = h;
	Rect o = s;
	gameObject.GetComponent<GUITexture>().pixelInset = o;
	s = o;
	
	// Setting x and y to 0 puts the inset at the screen origin, so the texture covers the full
	// width and height.
	int left = 0;Rect q = gameObject.GetComponent<GUITexture>().pixelInset;
	q.x = left;
	float y;
	y = left;
	Rect m = q;
	gameObject.GetComponent<GUITexture>().pixelInset = m;
	q = m;
	int bottom = 0;Rect n = gameObject.GetComponent<GUITexture>().pixelInset;
	n.y = bottom;
	float u;
	u = bottom;
	Rect l = n;
	gameObject.GetComponent<GUITexture>().pixelInset = l;
	n = l;
   }
   
   public void Update(){}
   public void Main(){}
   
   
}
