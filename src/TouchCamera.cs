/*
 * Lets touch input pan, pinch-zoom and rotate an orthographic camera. The stored previous touches
 * act as the mode: one finger drags the view. Two fingers rotate it by the change in their angle,
 * scale orthographicSize by the change in their distance and pan so the world point under their
 * midpoint stays put.
 */
using UnityEngine;

// https://en.wikibooks.org/wiki/Unity_Shaders_and_Effects_Cookbook/Orthographic_Pinch_Zoom
public class TouchCamera : MonoBehaviour
{
    /// <summary>
    /// A null second slot means one-finger mode. Going from two fingers to one resets the first
    /// slot instead of making the view jump.
    /// </summary>
    private Vector2?[] oldTouchPositions = { null, null };

    private Vector2 oldTouchVector;

    private float oldTouchDistance;

    private void Update()
    {
        if (Input.touchCount == 0)
        {
            oldTouchPositions[0] = null;
            oldTouchPositions[1] = null;
        }
        else if (Input.touchCount == 1)
        {
            if (oldTouchPositions[0] == null || oldTouchPositions[1] != null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = null;
            }
            else
            {
                Vector2 newTouchPosition = Input.GetTouch(0).position;

                // orthographicSize is half the view height. With size 5, a view 1000 px high and a
                // 100 px drag, the camera moves 100 × 5 / 1000 × 2 = 1 unit, opposite to the
                // finger.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] - newTouchPosition) * GetComponent<Camera>().orthographicSize / GetComponent<Camera>().pixelHeight * 2f));

                oldTouchPositions[0] = newTouchPosition;
            }
        }
        else
        {
            if (oldTouchPositions[1] == null)
            {
                oldTouchPositions[0] = Input.GetTouch(0).position;
                oldTouchPositions[1] = Input.GetTouch(1).position;
                oldTouchVector = (Vector2)(oldTouchPositions[0] - oldTouchPositions[1]);
                oldTouchDistance = oldTouchVector.magnitude;
            }
            else
            {
                Vector2 screen = new Vector2(GetComponent<Camera>().pixelWidth, GetComponent<Camera>().pixelHeight);

                Vector2[] newTouchPositions = { Input.GetTouch(0).position, Input.GetTouch(1).position };
                Vector2 newTouchVector = newTouchPositions[0] - newTouchPositions[1];
                float newTouchDistance = newTouchVector.magnitude;

                // The old touch sum minus the screen size is twice the midpoint's pixel offset
                // from the centre, so this is the midpoint's world offset. Adding it before zoom
                // and rotation, and subtracting the new one after, pins the midpoint.
                transform.position += transform.TransformDirection((Vector3)((oldTouchPositions[0] + oldTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));
                // The cross product divided by both lengths is the sine of the turn. Clamping
                // stops rounding error from giving Asin a NaN.
                transform.localRotation *= Quaternion.Euler(new Vector3(0, 0, Mathf.Asin(Mathf.Clamp((oldTouchVector.y * newTouchVector.x - oldTouchVector.x * newTouchVector.y) / oldTouchDistance / newTouchDistance, -1f, 1f)) / Mathf.Deg2Rad));
                // Spreading the fingers from 100 to 200 px halves the size, which zooms in.
                GetComponent<Camera>().orthographicSize *= oldTouchDistance / newTouchDistance;
                transform.position -= transform.TransformDirection((Vector3)((newTouchPositions[0] + newTouchPositions[1] - screen) * GetComponent<Camera>().orthographicSize / screen.y));

                oldTouchPositions[0] = newTouchPositions[0];
                oldTouchPositions[1] = newTouchPositions[1];
                oldTouchVector = newTouchVector;
                oldTouchDistance = newTouchDistance;
            }
        }
    }
}
