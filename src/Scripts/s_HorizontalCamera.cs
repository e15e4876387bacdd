/*
 * Scrolls the camera sideways with the Horizontal axis, or when the mouse rests within 5 pixels of
 * a screen edge, clamped between minH and maxH. Separately, it scrolls the library deck offset
 * with the wheel or the arrow keys.
 */
using System ;
using UnityEngine;

[System.Serializable]
public class s_HorizontalCamera : MonoBehaviour
{
	public float moveSpeed;
	public float minH;
	public float maxH;
	
	public virtual void  Update ()
	{
		float vSpeed = Time.deltaTime;
		Vector3 mp = Input.mousePosition;
		
		// Sideways scrolling needs the mouse inside the window and Global._canWeCameraControll
		// set; keyboard input wins over the edges, and edge steps are a fixed 0.2 per frame.
		if (Global._canWeCameraControll && (mp.x >= 0 && mp.x <= Screen.width && mp.y >= 0 && mp.y <= Screen.height)) {
			if (Input.GetAxis ("Horizontal") != 0) {
				float hs = Input.GetAxis ("Horizontal") * vSpeed * moveSpeed * 1f;
				if (hs != 0) {letsMoveCamera (hs);}
			} else if ((mp.x >= 0 && mp.x <= 5)) {
				letsMoveCamera (-0.2f);
			} else if ((mp.x >= Screen.width - 5 && mp.x <= Screen.width)) {
				letsMoveCamera (0.2f);
			}
		}
		
		if (Global._library_deck_height > 293) {
			float kt = 0;
			if (Input.GetAxis ("Mouse ScrollWheel") != 0) {
				kt = Input.GetAxis ("Mouse ScrollWheel") * vSpeed * moveSpeed * 50f;
			} else if (Input.GetKey (KeyCode.UpArrow)) {
				kt = 1 * vSpeed * moveSpeed * 10f;
			} else if (Input.GetKey (KeyCode.DownArrow)) {
				kt = -1 * vSpeed * moveSpeed * 10f;
			}
			
			// The offset stays between 0 and -(height - 293): with a deck height of 500, values
			// run from 0 to -207, and anything past either end is clamped.
			if (Global._library_deck_offset_y + kt > 0) {
				Global._library_deck_offset_y = 0;
			} else if (Global._library_deck_offset_y + kt <= 0 && Global._library_deck_offset_y + kt >= -(Global._library_deck_height - 293)) {
				Global._library_deck_offset_y = (int)(Global._library_deck_offset_y + kt);
			} else if (Global._library_deck_offset_y + kt < -(Global._library_deck_height - 293)) {
				Global._library_deck_offset_y = (int)-(Global._library_deck_height - 293);
			}
		}
	}
	
	void  letsMoveCamera (float horizontalStep)
	{
		// A step that would pass a bound snaps the camera to that bound instead of moving it.
		if (gameObject.transform.position.x + horizontalStep < minH) {
			gameObject.transform.position = new Vector3 (minH, gameObject.transform.position.y, gameObject.transform.position.z);
		} else if (gameObject.transform.position.x + horizontalStep > maxH) {
			gameObject.transform.position = new Vector3 (maxH, gameObject.transform.position.y, gameObject.transform.position.z);
		} else {
			if (gameObject.transform.position.x >= minH) {
				if (gameObject.transform.position.x <= maxH) {
					gameObject.transform.Translate (horizontalStep, 0, 0);
				}
			}
		}
	}
	
	public virtual void  Main (){}
}
