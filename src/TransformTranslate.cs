/*
 * Moves this transform every frame along _direction, scaled by _speed per second, in its local
 * space.
 */
using UnityEngine;

public class TransformTranslate : MonoBehaviour
{
    [SerializeField]
    private float _speed;
    [SerializeField]
    private Vector3 _direction;

    private void Update() {
        transform.Translate( _direction * _speed * Time.deltaTime );
    }
}
