/*
 * Places the cursor just left of this centred text, using x = -(textWidth/2) - cursorWidth/2.
 * Widths of 200 and 20 give -110, so the two edges meet. It runs only at Start unless called
 * again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetCursorPositionFromString : MonoBehaviour {

	public GameObject cursor;

	// Use this for initialization
	public void Start () {
		float textWidth = LayoutUtility.GetPreferredWidth (GetComponent<RectTransform> ());
		float cursorWidth = LayoutUtility.GetPreferredWidth (cursor.GetComponent<RectTransform> ());

		Vector3 localPosition = cursor.GetComponent<RectTransform>().localPosition;
		localPosition.x = -(textWidth / 2) - cursorWidth / 2;
		cursor.transform.localPosition = localPosition;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
