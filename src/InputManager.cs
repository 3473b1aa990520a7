/*
 * Outside the Menu, SecretMenu, Score, Challenge and Tuto scenes, turns input into ring-limited
 * player movement, colour changes, bombs, shooting and the pause menu. UpdateKeys reads bindings
 * from PlayerPrefs into configInput, and Start calls it before any Update reads them. Scene
 * objects are found by name on the first Update after Start or a level load sets
 * mustAssignGameObject. Time.timeScale also serves as mode state: 1 while shooting, 0.1 while the
 * colour wheel Gui shows and 0 while the escape menu is open, and the sound engine's SlowMotion
 * value follows it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class InputManager : MonoBehaviour
{
	public GameObject MessageTarget;
	public GameObject Gui;
	public GameObject infoText;
	public GameObject escMenu;
	public GameObject circleLimitOut;
	public GameObject circleLimitIn;
    public GameObject guiMouse;
    /// <summary>
    /// In click-down mode this stays false until the shoot key has been seen held once. That first
    /// frame only arms it and hides the Gui; movement and shooting start on the next frame.
    /// </summary>
    public bool onlock;
    /// <summary>
    /// While true, click-down mode ignores the shoot key; it is cleared on the first frame the key
    /// is up during a started game.
    /// </summary>
    public bool forceUnLock;
    public float speed = 2f;
    public float speedKeyBoard = 0.6f;
    public float cooldownBeforStart = 3;

    public bool isMouseDownMode = true;
    public bool isKeyboardPolaireMode = true;

    public bool isGameStarted = false;

    public bool isKeyboardMode = false;
    public bool mustAssignGameObject = false;
    /// <summary>
    /// Maps action name to key. Update reads Color0, Color1, Color2, Bomb, Menu, Shoot, Up, Down,
    /// Left and Right, so all must be filled before the first Update.
    /// </summary>
    public Dictionary<string,KeyCode> configInput;
    public bool canSlowTime = true;
    public bool canMove = true;
    
    /// <summary>
    /// Colour-wheel cursor offset, drawn as the second point of guiMouse's line; reset to zero when
    /// a visible Gui is hidden.
    /// </summary>
    private Vector3 guiMousePosition = Vector3.zero;
    private float tmpTime;

    public void UpdateKeys()
    {
        KeyCode bombKey;
        // GetInt returns the -1 default when no binding is saved, which selects the built-in key;
        // each action below follows this pattern.
        if (PlayerPrefs.GetInt("BombKey",-1) == -1)
        {
            bombKey = KeyCode.Space;
        }
        else
        {
            bombKey = (KeyCode)PlayerPrefs.GetInt("BombKey");
        }
        KeyCode menuKey;
        if (PlayerPrefs.GetInt("MenuKey", -1) == -1)
        {
            menuKey = KeyCode.Escape;
        }
        else
        {
            menuKey = (KeyCode)PlayerPrefs.GetInt("MenuKey");
        }
        KeyCode Color0;
        if (PlayerPrefs.GetInt("Color0Key", -1) == -1)
        {
            // Without a saved binding, Color0 and Color1 default to A and Z when
            // CurrentTranslation is French, and to Q and W otherwise.
            if (PlayerPrefs.GetString("CurrentTranslation") == "French")
                Color0 = KeyCode.A;
            else
                Color0 = KeyCode.Q;
        }
        else
        {
            Color0 = (KeyCode)PlayerPrefs.GetInt("Color0Key");
        }
        KeyCode Color1;
        if (PlayerPrefs.GetInt("Color1Key", -1) == -1)
        {
            if (PlayerPrefs.GetString("CurrentTranslation") == "French")
                Color1 = KeyCode.Z;
            else
                Color1 = KeyCode.W;
        }
        else
        {
            Color1 = (KeyCode)PlayerPrefs.GetInt("Color1Key");
        }
        KeyCode Color2;
        if (PlayerPrefs.GetInt("Color2Key", -1) == -1)
        {
            Color2 = KeyCode.E;
        }
        else
        {
            Color2 = (KeyCode)PlayerPrefs.GetInt("Color2Key");
        }
        KeyCode shoot;
        if (PlayerPrefs.GetInt("ShootKey", -1) == -1)
        {
            shoot = KeyCode.Mouse0;
        }
        else
        {
            shoot = (KeyCode)PlayerPrefs.GetInt("ShootKey");
        }
        // Indexer assignment overwrites existing entries, so UpdateKeys can be called again after
        // bindings change.
        configInput["Color0"] = Color0;
        configInput["Color1"] = Color1;
        configInput["Color2"] = Color2;
        configInput["Bomb"] = bombKey;
        configInput["Menu"] = menuKey;
        configInput["Shoot"] = shoot;
        // The movement keys have no default: unbound (None) they never move the player.
        foreach (string direction in new string[] { "Up", "Down", "Left", "Right" })
            configInput[direction] = (KeyCode)PlayerPrefs.GetInt(direction + "Key", (int)KeyCode.None);
    }

    /////////////////////////////////
    /// Unity life cycle methods  ///
    /////////////////////////////////

    void Start ()
    {
        configInput = new Dictionary<string, KeyCode>();
        UpdateKeys();
        string scName = SceneManager.GetActiveScene().name;
        // This scene list is repeated in OnLevelWasLoaded, and the two must match.
        if (scName != "Menu" && scName != "SecretMenu" && scName != "Score" && scName != "Challenge" && scName != "Tuto") {
            LockCursor(true);
            mustAssignGameObject = true;
            isGameStarted = false;
            canSlowTime = true;
            canMove = true;
            if (isMouseDownMode)
                onlock = false;
        }
    }

	// Assign the current gameobject
	private void AssignGameObject()
	{
        // GameObject.Find returns only active objects, so escMenu must be active at load and is
        // hidden right here. Objects not found stay null, and a null MessageTarget makes Update
        // return early.
        MessageTarget = GameObject.Find("Player Controller");
		Gui = GameObject.Find("Gui");
        circleLimitIn = GameObject.Find("Circle Inner");
        circleLimitOut = GameObject.Find("Circle Outer");
        infoText = GameObject.Find("Info Text");
        escMenu = GameObject.Find("Menu Panel");
        guiMouse = GameObject.Find("GUI Mouse");
        if(escMenu != null)
            escMenu.SetActive(false);
    }

	// Change player color
	private void ChangeColor(int colId)
	{
        // Does nothing when the colour is already current, so repeated presses don't resend the
        // sound switch or the broadcast.
        if (MessageTarget.GetComponent<ColorManager>().actualIdColor != colId)
        {
            if (colId == 0)
                AkSoundEngine.SetSwitch("Player_Color", "Purple", gameObject);
            else if (colId == 2)
                AkSoundEngine.SetSwitch("Player_Color", "Cyan", gameObject);
            else
                AkSoundEngine.SetSwitch("Player_Color", "Yellow", gameObject);
            // Send message to color manager
            MessageTarget.BroadcastMessage("SetColor", colId, SendMessageOptions.DontRequireReceiver);
            // Update circle boundaries
            Color colC = OutskirtsColor.colors[colId][0];
            // The outer ring takes the colour's first palette entry, and the inner ring gets half
            // its RGB with alpha unchanged: (1, 0.8, 0.2) becomes (0.5, 0.4, 0.1). Color is a
            // struct, so halving colC leaves the palette untouched.
            circleLimitOut.GetComponent<LineRenderer>().SetColors(colC, colC);
            colC.r /= 2;
            colC.g /= 2;
            colC.b /= 2;
            circleLimitIn.GetComponent<LineRenderer>().SetColors(colC, colC);
        }
	}

    // Check if mouse is on weapon
	private bool MouseOnWeapon()
	{
	    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	    RaycastHit2D hit = Physics2D.GetRayIntersection(ray, Mathf.Infinity);
		
		// The colour comes from an exact match of the weapon sprite's colour against palette
		// entries 1 and 2; any other colour selects 0.
		if (hit && hit.collider.tag == "Weapon")
		{
            Color col = hit.collider.gameObject.GetComponent<SpriteRenderer>().color;
            if (col == OutskirtsColor.colors[1][0])
			    ChangeColor(1);
            else if (col == OutskirtsColor.colors[2][0])
			    ChangeColor(2);
		    else
                ChangeColor(0);
			return true;
		}
		return false;
	}

	// Lock/Unlock cursor
	public static void LockCursor(bool isLock)
	{
        if (isLock)
        {
            Cursor.lockState = CursorLockMode.Locked;
            Cursor.visible = false;
        }
        else
        {
            Cursor.lockState = CursorLockMode.None;
            Cursor.visible = true;
        }
	}
    
    /////////////////////////////////
    /// Moving player methods     ///
    /////////////////////////////////
    private void MovePlayer(float x, float y, bool add)
    {
        if (!canMove)
            return;
        // Moves the parent of the player object and keeps its z; add chooses between a relative
        // step and an absolute position.
        Vector3 playerPosition = MessageTarget.transform.parent.transform.position;
        if (add)
        {
            playerPosition.x += x;
            playerPosition.y += y;
        }
        else
        {
            playerPosition.x = x;
            playerPosition.y = y;
        }
        // Distance from the origin is clamped to 1.25–4.35 along the same direction: (5, 0)
        // becomes (4.35, 0) and (0.5, 0) becomes (1.25, 0).
        if (!(playerPosition.magnitude >= 1.25f && playerPosition.magnitude <= 4.35f))
        {            
            if (playerPosition.magnitude >= 4.35f)
            {
                playerPosition = playerPosition.normalized * 4.35f;
            }
            else
            {
                playerPosition = playerPosition.normalized * 1.25f;
            }
        }
        MessageTarget.transform.parent.transform.position = playerPosition;
    }
    private void MovePlayerKeyboard(float x, float y)
    {
        if (PlayerPrefs.HasKey("KeyboardInputType") && PlayerPrefs.GetString("KeyboardInputType") == "Polar")
        {
            // Polar coordinates
            Vector3 player = MessageTarget.transform.parent.transform.position;
            float r = Mathf.Sqrt(Mathf.Pow(player.x, 2) + Mathf.Pow(player.y, 2));
            // Half-angle form of the polar angle, equal to Atan2(y, x) off the negative x axis.
            float alpha = 2 * Mathf.Atan(player.y / (player.x + r));
            // Positive y (Up) shrinks the radius, and x turns the angle by 0.4 radians per unit.
            // With speedKeyBoard 0.6 and a 0.02 s frame, Up gives y = 0.012, so radius 2 becomes
            // 1.988; Right adds 0.0048 radians.
            r -= y;
            alpha += (x * 0.4f);
            player.x = r * Mathf.Cos(alpha);
            player.y = r * Mathf.Sin(alpha);
            // clamp
            if (!(player.magnitude >= 1.25f && player.magnitude <= 4.35f))
            {
                if (player.magnitude >= 4.35f)
                {
                    player = player.normalized * 4.35f;
                }
                else
                {
                    player = player.normalized * 1.25f;
                }
            }
            // Passed as an absolute position, so MovePlayer clamps again and still honours
            // canMove.
            MovePlayer(player.x, player.y, false);
        }
        else
        {
            MovePlayer(x, y, true);
        }
    }
	private void MovePlayerMouse()
    {
        // Mouse axes are per-frame deltas, so unlike joypad and key movement they are not
        // multiplied by Time.deltaTime.
        MovePlayer(speed * Input.GetAxis("Mouse X"), speed * Input.GetAxis("Mouse Y"), true);
    }

    private void MovePlayerJoypad()
    {
        MovePlayer(speedKeyBoard * Input.GetAxis("Horizontal Joy") * Time.deltaTime, speedKeyBoard * Input.GetAxis("Vertical Joy") * Time.deltaTime, true);
    }
    
    public static float AngleSigned(Vector3 v1, Vector3 v2, Vector3 n)
    {
        // Signed angle in degrees from v1 to v2, in -180 to 180, positive when their cross product
        // points along n.
        return Mathf.Atan2(
            Vector3.Dot(n, Vector3.Cross(v1, v2)),
            Vector3.Dot(v1, v2)) * Mathf.Rad2Deg;
    }

    private void ChangeColorByGui()
    {
        //gui mouse
        Vector2 vdir = new Vector2();
        vdir.x = Input.GetAxis("Mouse X");
        vdir.y = Input.GetAxis("Mouse Y");
        LineRenderer lr = guiMouse.GetComponent<LineRenderer>();
        guiMousePosition.x += speed * vdir.x;
        guiMousePosition.y += speed * vdir.y;
        // Inside radius 0.6 the cursor is drawn but no colour is chosen; beyond 1.35 it is pulled
        // back onto that circle.
        if (guiMousePosition.magnitude < 0.6f)
        {
            lr.SetPosition(1, guiMousePosition);
            return;
        }
        else if (guiMousePosition.magnitude >= 1.35f)
        {
            guiMousePosition = guiMousePosition.normalized * 1.35f;
        }
        lr.SetPosition(1, guiMousePosition);
        // With -forward as the normal, this is the cursor's counter-clockwise angle from the x
        // axis: up gives 90, left 180, and down -90, which becomes 270.
        float angle = AngleSigned(guiMousePosition, Vector3.right, -Vector3.forward);
        angle %= 360;
        if (angle < 0)
        {
            angle += 360;
        }
        // Sectors: 30–150 (top) selects 1, 150–270 selects 0, and the rest selects 2; exactly 150
        // goes to 1 because it is tested first.
        if (angle >= 30 && angle <= 150)
        {
            ChangeColor(1);
        }
        else if (angle >= 150 && angle <= 270)
        {
            ChangeColor(0);
        }
        else
        {
            ChangeColor(2);
        }
    }

	///////////////////////////////
	/// Input management		///
	///////////////////////////////
    private void ClickDownMode()
    {
        // While shoot is held, the first frame arms onlock; later frames move, shoot and restore
        // full speed.
        if (Input.GetKey(configInput["Shoot"])
            && !forceUnLock)
        {
            if (onlock)
            {
                MovePlayerMouse();
                MessageTarget.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
                // IsShoot changes only when leaving slow time, so the animator flag flips once per
                // transition.
                if (Time.timeScale != 1)
                    MessageTarget.transform.root.GetComponent<Animator>().SetBool("IsShoot", true);
                Time.timeScale = 1;
            }
            else
            {
                onlock = true;
                if (Gui.activeSelf)
                    guiMousePosition = Vector3.zero;
                Gui.SetActive(false);
            }
        }
        else
        if(isGameStarted && !Input.GetKey(configInput["Shoot"]))
        {
            // With shoot released during a game and canSlowTime set, time drops to 0.1 and the
            // colour wheel shows and steers; otherwise play stays at full speed. In both cases
            // onlock and forceUnLock are cleared for the next press.
            if (canSlowTime)
            {
                if (Time.timeScale != 0.1f)
                    MessageTarget.transform.root.GetComponent<Animator>().SetBool("IsShoot", false);
                ChangeColorByGui();
                Time.timeScale = 0.1f;
                Gui.SetActive(true);
            }
            else
            {
                Time.timeScale = 1;
                Gui.SetActive(false);
            }
            onlock = false;
            forceUnLock = false;
           
        }
    }
    private void ClickReleaseMode()
    {
        // Release mode inverts click-down: holding shoot opens the slowed colour wheel, and while
        // it is up the player moves and shoots at full speed every frame.
        if (Input.GetKey(configInput["Shoot"]))
        {

            if (canSlowTime)
            {
                if (Time.timeScale != 0.1f)
                    MessageTarget.transform.root.GetComponent<Animator>().SetBool("IsShoot", false);
                Time.timeScale = 0.1f;
                Gui.SetActive(true);
                ChangeColorByGui();
            }
            else
            {
                Time.timeScale = 1;
                Gui.SetActive(false);
            }
        }
        else
        {
            if (Time.timeScale != 1)
                MessageTarget.transform.root.GetComponent<Animator>().SetBool("IsShoot", true);
            Time.timeScale = 1;
            if (Gui.activeSelf)
                guiMousePosition = Vector3.zero;
            Gui.SetActive(false);
            MovePlayerMouse();
            MessageTarget.SendMessage("OnShoot", SendMessageOptions.DontRequireReceiver);
        }
    }
    // Update is called once per frame
	void Update ()
    {
		// Only main scene
		if (mustAssignGameObject)
		{
			// Lookup runs once, on the first Update after Start or a level load sets the flag.
			AssignGameObject();
			mustAssignGameObject = false;
		}
        
        // Check if player is not destroyed
		if (MessageTarget == null)
		{
            // With the player gone, the game state ends and normal speed is restored, so slow time
            // or a pause doesn't persist.
            if (isGameStarted)
            {
                isGameStarted = false;
                Time.timeScale = 1;
            }
            return;
        }
        if(!isGameStarted && Gui.activeSelf)
        {
            if (Gui.activeSelf)
                guiMousePosition = Vector3.zero;
            Gui.SetActive(false);
        }
        // The Menu key toggles the pause menu on release, but opening is refused while an object
        // named ScorePanel exists. Both branches return, so no other input is handled that frame.
        if (isGameStarted && Input.GetKeyUp(configInput["Menu"]))
        {
            if (escMenu.activeSelf)
            {  
                AkSoundEngine.PostEvent("Stop_Break_Ambient", gameObject);
                Time.timeScale = 1;
                escMenu.SetActive(false);
                LockCursor(true);
                return;
            }
            else if(GameObject.Find("ScorePanel") == null)
            {
                AkSoundEngine.PostEvent("Play_Break_Ambient", gameObject);
    			Time.timeScale = 0;
                escMenu.SetActive(true);
                LockCursor(false);
                return;
            }
        }
        // SlowMotion is 1 at normal speed and 0 for any other timeScale, including the paused 0.
        if ( Time.timeScale == 1)
        {
            AkSoundEngine.SetRTPCValue("SlowMotion", 1.0f);
        }
        else
        {
            AkSoundEngine.SetRTPCValue("SlowMotion", 0.0f);
        }
        if (escMenu.activeSelf)
			return;
        
		if (isGameStarted)
        {
            // Joypad and key movement apply only at full speed, never during slow time.
            if(Time.timeScale == 1)
            {
                MovePlayerJoypad();
                // Opposite keys cancel, e.g. Right and Left held together give 0.
                float keyX = (Input.GetKey(configInput["Right"]) ? 1 : 0) - (Input.GetKey(configInput["Left"]) ? 1 : 0);
                float keyY = (Input.GetKey(configInput["Up"]) ? 1 : 0) - (Input.GetKey(configInput["Down"]) ? 1 : 0);
                if (keyX != 0 || keyY != 0)
                    MovePlayerKeyboard(speedKeyBoard * keyX * Time.deltaTime, speedKeyBoard * keyY * Time.deltaTime);
            }
            
            // The bomb fires on key release and is blocked while canMove is false.
            if (Input.GetKeyUp(configInput["Bomb"])
                && canMove)
                MessageTarget.SendMessage("BombLaunch", SendMessageOptions.DontRequireReceiver);
            // Change color
            if (Input.GetKeyDown(configInput["Color0"]))
                ChangeColor(0);
            if (Input.GetKeyDown(configInput["Color1"]))
                ChangeColor(1);
            if (Input.GetKeyDown(configInput["Color2"]))
                ChangeColor(2);
            // No saved InputType counts as Mouse and no saved MouseInputType counts as Down; any
            // other saved value skips mouse handling.
            if (!PlayerPrefs.HasKey("InputType") || (PlayerPrefs.HasKey("InputType") && PlayerPrefs.GetString("InputType") == "Mouse"))
            {
                if (PlayerPrefs.HasKey("MouseInputType") && PlayerPrefs.GetString("MouseInputType") == "Release")
                {
                    ClickReleaseMode();
                }
                else if (!PlayerPrefs.HasKey("MouseInputType") || (PlayerPrefs.HasKey("MouseInputType") && PlayerPrefs.GetString("MouseInputType") == "Down"))
                {
                    ClickDownMode();
                }

            }
		}
    }

    //OnLevelWasLoaded is deprecated, but SceneManager.sceneLoaded doesn't seem to work (::monkeying::)
    void OnLevelWasLoaded(int id)
    {
        // Gameplay scenes reset the flags as Start does but keep the existing key bindings. Menu
        // scenes free the cursor and restore normal speed, so a pause or slow time doesn't carry
        // over.
        string scName = SceneManager.GetActiveScene().name;
        if (scName != "Menu" && scName != "SecretMenu" && scName != "Score" && scName != "Challenge" && scName != "Tuto")
        {
            mustAssignGameObject = true;
            isGameStarted = false;
            canSlowTime = true;
            canMove = true;
            if (isMouseDownMode)
                onlock = false;

            LockCursor(true);
        }
        else
        {
            LockCursor(false);
            Time.timeScale = 1;
        }


    }
    
}
