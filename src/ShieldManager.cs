/*
 * Builds six shield rings around this object at Start. While isOn, it shows and spins them and
 * moves collision from the player to this object's collider. It counts down fadeTime, starts a
 * pulse in the last half, and then switches off. When off, it hides the rings, disables its
 * collider and restores the player's collider unless CreditManager reports invulnerability.
 * Anything hitting the shield is destroyed, leaving a split corpse when a DeadBody prefab is set.
 */
using UnityEngine;

public class ShieldManager : MonoBehaviour {

	public GameObject shield;
	/// <summary>
	/// Six slots, one for each 60-degree step in Start.
	/// </summary>
	private GameObject[] shields = new GameObject[6];
	public bool isOn = false;
	public GameObject player;
	public GameObject[] shieldParents;
	private float timeLeft;
	public float fadeTime = 2.0f;
	public float rotationStep = 10.0f;
	public float radCircle = 0.006f;
	public float radius = 0.075f;
	public bool isFading = true;
	
	// Use this for initialization
	void Start () {
		int i = 0;
		// Rounding to five decimals keeps accumulated float error from adding a seventh ring near
		// 360 degrees, so the angles run 0 to 300.
		for (float ang = 0; System.Math.Round(ang, 5) < System.Math.Round(360 * Mathf.Deg2Rad, 5); ang += 60 * Mathf.Deg2Rad)
		{
			GameObject ins = Instantiate(shield);
			ins.GetComponent<ColorManager>().actualIdColor = i % 3;
			Vector3 pos = this.transform.position;
			float x = radius * Mathf.Cos(ang);
			float y = radius * Mathf.Sin(ang);
			// Cosine goes to y and sine to x, so the ring at angle 0 sits directly above the
			// centre at the given radius.
			pos.y +=  x;
			pos.x +=  y;
			// Ring i gets colour i % 3 and parent i % 3, so each of the first three parents holds
			// two rings, and shieldParents needs at least three entries.
			ins.transform.parent = shieldParents[i % 3].transform;
			ins.transform.position = pos;
            ins.GetComponent<DrawCircle>().radCircle = radCircle;
			ins.GetComponent<LineRenderer>().sortingLayerName = "UI";
			ins.GetComponent<LineRenderer>().sortingOrder = -1;
			shields[i] = ins;

			i += 1;
		}
	}
	
	// Update is called once per frame
	void Update () {
		// Turning the shield on restarts the timer only when it has run out, so a new activation
		// during a countdown does not extend it.
		if (isOn)
		{
			if (timeLeft <= 0)
			{
				timeLeft = fadeTime;
			}
            foreach (GameObject ins in shields)
            {
				if (!ins.GetComponent<LineRenderer>().enabled) {
					ins.GetComponent<LineRenderer>().enabled = true;
					int j = 0;
					foreach(GameObject g in shieldParents)
					{
						g.BroadcastMessage("SetColor", j % 3, SendMessageOptions.DontRequireReceiver);
						j += 1;
					}
				}
				else
				{
					int j = 0;
					foreach(GameObject g in shieldParents)
					{
						g.BroadcastMessage("SetColor", j % 3, SendMessageOptions.DontRequireReceiver);
						j += 1;
					}
					// Colour 1 parents turn counterclockwise at rotationStep degrees per second
					// and colour 2 clockwise at half that. With the colours from Start, each
					// parent holds two rings, so its turn is applied twice per frame.
					if (ins.GetComponent<ColorManager>().actualIdColor == 1)
						ins.transform.parent.transform.Rotate(new Vector3(0, 0, rotationStep * Time.deltaTime));
					else if (ins.GetComponent<ColorManager>().actualIdColor == 2)
						ins.transform.parent.transform.Rotate(new Vector3(0, 0, -rotationStep / 2 * Time.deltaTime));
				}
            }
            // While on, this collider takes hits and the player's collider stays off.
            if (!GetComponent<CircleCollider2D>().enabled)
            {
                GetComponent<CircleCollider2D>().enabled = true;
            }
            if (player && player.GetComponent<CircleCollider2D>().enabled)
            {
                player.GetComponent<CircleCollider2D>().enabled = false;
            }
            // Pins the shield to its parent's origin every frame.
            if (this.gameObject.transform.localPosition != Vector3.zero)
				this.gameObject.transform.localPosition = Vector3.zero;
			timeLeft -= Time.deltaTime;
			// With fadeTime 2, the pulse starts once under 1 second is left, with fadeTime/9
			// (about 0.22) passed to Run, and only if it is not already running.
			if (timeLeft <= 0)
				this.isOn = false;
			else if (timeLeft < fadeTime / 2 && isFading && !GetComponent<PulseGameObject>().isOn)
			{
				GetComponent<PulseGameObject>().Run(shields, true, fadeTime / 9);
			}
		}
		else
		{
            foreach (GameObject ins in shields)
            {
                if (ins.GetComponent<LineRenderer>().enabled)
                {
                    ins.GetComponent<LineRenderer>().enabled = false;
                }
            }       
            if (GetComponent<CircleCollider2D>().enabled)
            {
                GetComponent<CircleCollider2D>().enabled = false;
            }
			// The player's collider comes back only when a CreditManager is present and not
			// invulnerable.
			if (player && player.GetComponent<CreditManager>() && !player.GetComponent<CreditManager>().isInvunerable && !player.GetComponent<CircleCollider2D>().enabled)
            {
                player.GetComponent<CircleCollider2D>().enabled = true;
            }
		}
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// The colliding object must carry LifeManager and ColorManager. The corpse copies its
		// position, rotation, scale and colour id before the object is destroyed.
		GameObject prefab = col.gameObject.GetComponent<LifeManager> ().DeadBody;
		if (prefab != null) {
			GameObject piece = Instantiate (prefab);
			piece.GetComponent<SplitSpriteInTriangle> ().Generate (col.gameObject.GetComponent<ColorManager> ().actualIdColor);
			piece.transform.position = col.gameObject.transform.position;
			piece.transform.rotation = col.gameObject.transform.rotation;
			piece.transform.localScale = col.gameObject.transform.localScale;
        }
		Destroy (col.gameObject);
	}
}
