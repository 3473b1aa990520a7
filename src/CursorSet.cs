/*
 * Swaps the mouse cursor for the assigned texture, hotspot and mode when the component starts.
 */
using UnityEngine;
public class CursorSet : MonoBehaviour
{
    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;
    public void Start() => Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
}
