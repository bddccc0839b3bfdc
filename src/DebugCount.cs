/*
 * Start has an empty body, so attaching this component does no work.
 */
using UnityEngine;

public class DebugCount : MonoBehaviour
{
    private void Start()
    {
    }
}
