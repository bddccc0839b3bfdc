/*
 * Optionally replaces the system cursor with a software-rendered texture, with the hotspot given
 * as a fraction of the texture size.
 */
using UnityEngine;

public class CursorNew : MonoBehaviour
{
    [SerializeField] private bool needNewCursor;
    [SerializeField] private Texture2D tex;
    [SerializeField] private Vector2 Point;

    private void Start()
    {
        if (needNewCursor)
            cursorSet();
    }

    private void cursorSet()
    {
        CursorMode curMode = CursorMode.ForceSoftware;
        // For a 32x32 texture and Point (0.5, 0.5), the hotspot is (16, 16).
        Vector2 hotSpot = new Vector2(tex.width * Point.x, tex.height * Point.y);
        Cursor.SetCursor(tex, hotSpot, curMode);
    }
}
