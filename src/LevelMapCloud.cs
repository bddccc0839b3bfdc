/*
 * Moves a cloud left in its own space at 2 units per second and resets its local z to 0 once that
 * z reaches 838, so it loops.
 */
using UnityEngine;

public class LevelMapCloud : MonoBehaviour
{
    private const float _speed = 2f;

    private const float _rightLocalPositionZEdge = 838f;

    private void Update()
    {
        if(transform.localPosition.z >= _rightLocalPositionZEdge)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
        }

        transform.Translate(Vector3.left * _speed * Time.deltaTime);
    }
}
