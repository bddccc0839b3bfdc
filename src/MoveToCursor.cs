/*
 * Keeps a UI element under the mouse by scaling the pointer's pixel position to a 1920x1080
 * reference.
 */
using UnityEngine;

public class MoveToCursor : MonoBehaviour
{
    [SerializeField] private RectTransform R;

    private void Start()
    {
    }

    private void Update ()
    {
        // On a 1280x720 screen, a mouse at (640, 360) maps to (960, 540).
        R.anchoredPosition = new Vector2(Input.mousePosition.x / Screen.width * 1920 , Input.mousePosition.y / Screen.height * 1080 );
    }
}
