/*
 * Moves this object right at _speed units per second along its local right axis. Once its local x
 * passes 2300, it wraps back to x = -1200 and keeps its y and z.
 */
using UnityEngine;

public class LevelCloud : MonoBehaviour
{
    [SerializeField] private float _speed = 16f;

    private void Update()
    {
        if (transform.localPosition.x > 2300f)
        {
            transform.localPosition = 
                new Vector3(-1200, transform.localPosition.y, transform.localPosition.z);
        }
        transform.Translate(Vector3.right * _speed * Time.deltaTime);
    }
}
