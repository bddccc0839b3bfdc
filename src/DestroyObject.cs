/*
 * On start, optionally detaches the children so they outlive the object. It then pushes each child
 * Rigidbody away from the object's center with a random spin, plays a one-shot sound at the spot,
 * and destroys the object after delay seconds.
 */
#region

using UnityEngine;

#endregion

public class DestroyObject : MonoBehaviour {
    public AudioClip destroySound;
    public float delay;
    public bool destroyChildren;
    public float pushChildAmount;

    private void Start() {
        // Children are copied first because DetachChildren empties the hierarchy while the push
        // loop still needs them.
        Transform[] children = new Transform[transform.childCount];
        for (int i = 0; i < transform.childCount; i++) {
            children[i] = transform.GetChild(i);
        }
        if (!destroyChildren) {
            transform.DetachChildren();
        }

        foreach (Transform child in children) {
            Rigidbody rigid = child.GetComponent<Rigidbody>();
            if (rigid && pushChildAmount != 0) {
                // The vector is not normalized, so children farther from the center are pushed
                // harder.
                Vector3 forceDir = child.position - transform.position;
                rigid.AddForce(forceDir * pushChildAmount, ForceMode.Force);
                rigid.AddTorque(Random.insideUnitSphere, ForceMode.Force);
            }
        }
        if (destroySound) {
            // PlayClipAtPoint plays from a temporary source, so the sound outlives the destroyed
            // object.
            AudioSource.PlayClipAtPoint(destroySound, transform.position);
        }
        Destroy(gameObject, delay);
    }
}
