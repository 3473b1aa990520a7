using UnityEngine;

public class RotationWithMouse : MonoBehaviour {

	public float currentAngle;
	public float minAngle = -10.0f;
	public float maxAngle = 10.0f;
	public float speed = 5f;

	// Use this for initialization
	void Start () {
		// Starts at the midpoint of the range, which is 0 with the defaults.
		currentAngle = (minAngle + maxAngle) / 2f;
	}
	
	// Update is called once per frame
	void Update () {
		// get the mouse inputs
		float y = Input.GetAxisRaw("Mouse X")  * speed * Time.deltaTime;

		print (y);
		
		// rotate object between minAngle and maxAngle
		this.currentAngle += y;
		// At a limit the angle is clamped but the transform is not written that frame, so the last
		// applied rotation stays.
		if (currentAngle >= maxAngle)
			currentAngle = maxAngle;
		else if (currentAngle <= minAngle)
			currentAngle = minAngle;
		else
			this.transform.rotation = Quaternion.Euler(0f, 0f, currentAngle);
	}
}
