/*
 * On Start, reparents this object under the camera and keeps its local transform values, so it
 * moves along with the camera.
 */
using UnityEngine;

public class Weather : MonoBehaviour
{
    #region Unity lifecycle

    private void Start()
    {
        transform.SetParent(CameraHorizontalAdvance.Instance.transform, false);
    }

    #endregion
}
