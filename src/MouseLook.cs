/*
 * Rotates this object from joystick axes, a one-finger drag or mouse movement, but only while the
 * pointer is inside a central screen area kept clear of menus. Yaw and pitch build up in rotationX
 * and rotationY, are clamped each frame, and are applied on top of the rotation captured in Start.
 */
using UnityEngine;


[AddComponentMenu("Camera-Control/Mouse Look")]
public class MouseLook : MonoBehaviour {

	float rotationX = 0F;
	float rotationY = 0F;
	
	private Quaternion originalRotation;


	public float sensitivityX = 15F;
	public float sensitivityY = 15F;

	public float minimumX = -360F;
	public float maximumX = 360F;

	public float minimumY = -60F;
	public float maximumY = 60F;	
	
	void Update ()
	{
		Vector3 theMousePosition;

		theMousePosition = Input.mousePosition;
		Rect ShotRect = GUIHelper.screenRect (0.02f, 0.65f, 0.09f, 0.09f);

		float LeftEdge = 22;
		float TopRowHeight = 30;

		// Above 1200 px the left limit is 92 px right of ShotRect's x; from 800 to 1200 px it is
		// 46 px right; below 800 px it is 23 px right.
		if (Screen.width > 1200) {
			LeftEdge = ShotRect.x + 88 + 4;
			TopRowHeight = 60;
		} else 	if (Screen.width >= 800) {
			LeftEdge = ShotRect.x + 44 + 2;
			TopRowHeight = 60;
		}  else {
			LeftEdge = ShotRect.x + 23;
			TopRowHeight = 30;
		}
				
		int MenuWidth = (Screen.width - 20) / 6;
		int MenuHeight = (Screen.height - 20) / 6;
		TopRowHeight = MenuHeight;

		// The right margin is half a menu column: at 1920 px wide, MenuWidth is 316 and the limit
		// is 1762.
		float RightEdge = Screen.width - (MenuWidth / 2);
		float HeightAboveBottomRow = Screen.height - MenuHeight;

		if (theMousePosition.x < LeftEdge) 
		{ 
			return; 	
		}

	
		if (theMousePosition.x > RightEdge) 
		{ 
			return; 	
		}


		// Screen.height - HeightAboveBottomRow equals MenuHeight. At a height of 1080, MenuHeight
		// is (1080-20)/6 = 176, so rotation is accepted only for y between 176 and 904.
		if (theMousePosition.y < Screen.height - HeightAboveBottomRow)
		{ 
			return; 	
		}


		if (theMousePosition.y > Screen.height - TopRowHeight) 
		{ 	
			return; 
		}



		// A connected joystick adds its axes every frame, before touch or mouse input is
		// considered.
		if (Input.GetJoystickNames().Length > 0) {	
			rotationX += Input.GetAxis("Horizontal") * sensitivityX;
			rotationY -= Input.GetAxis("Vertical") * sensitivityY;
		} 

		// A moving single touch turns against the drag at one degree per pixel; ended, cancelled
		// or stationary touches change nothing.
		if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Moved) {
			Touch touch = Input.GetTouch (0);
			rotationX -= touch.deltaPosition.x * 1f;

			rotationY -= touch.deltaPosition.y * 1f;
		} else if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Ended) {
		} else if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Canceled) {
		} else if (Input.touchCount == 1 && Input.GetTouch (0).phase == TouchPhase.Stationary) {
		} else {
			// Mouse movement is ignored on the frame MouseClick goes down and while the left
			// button is held.
			if (Input.GetButtonDown("MouseClick")) {
				return;
			}

			if (Input.GetMouseButton(0)) {
				return;
			}


			rotationX += Input.GetAxis("Mouse X") * sensitivityX;
			rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
		}

		rotationX = ClampAngle (rotationX, minimumX, maximumX);
		rotationY = ClampAngle (rotationY, minimumY, maximumY);
		
		Quaternion xQuaternion = Quaternion.AngleAxis (rotationX, Vector3.up);
		Quaternion yQuaternion = Quaternion.AngleAxis (rotationY, Vector3.left);
		
		// Yaw about the up axis comes before pitch about the left axis, both relative to the
		// starting rotation.
		transform.localRotation = originalRotation * xQuaternion * yQuaternion;
	}
	
	
	void Start ()
	{

		// Make the rigid body not change rotation
		if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;
		originalRotation = transform.localRotation;
	}
	
	/// <summary>
	/// Shifts the angle by 360 once if it lies beyond ±360, then clamps: 370 with limits -60 and 60
	/// becomes 10.
	/// </summary>
	public static float ClampAngle (float angle, float min, float max) {
		if (angle < -360F)
			angle += 360F;
		if (angle > 360F)
			angle -= 360F;
		return Mathf.Clamp (angle, min, max);
	}
}
