/*
 * Decorative menu clouds: spawns a copy of a template every 2 to 5 seconds at the left edge and
 * drifts all clouds right until they pass x = 210.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MenuCloud : MonoBehaviour
{

    [SerializeField] private GameObject CloudExample;
    [SerializeField] private Transform CloudParent;
    [SerializeField] private float speed;
    [SerializeField] private float y1, y2;

    private void Start ()
    {
        StartCoroutine(Spawn());
	}
	
	private void Update ()
    {
        // Walks children from last to first while destroying some of them.
        for (int i = CloudParent.childCount - 1; i >= 0; i--)
        {
            // Translate without a Space argument moves along the cloud's own local axis.
            CloudParent.GetChild(i).Translate(new Vector3(1f, 0f, 0f) * speed * Time.deltaTime);
            if (CloudParent.GetChild(i).localPosition.x > 210f)
                Destroy(CloudParent.GetChild(i).gameObject);
        }
	}

    IEnumerator Spawn()
    {
        while (true)
        {
            GameObject cloud = Instantiate(CloudExample, CloudParent);
            // New clouds start at x = -210 with a random height between y1 and y2.
            cloud.transform.localPosition = new Vector3(-210, Random.Range(y1, y2), 150);
            yield return new WaitForSeconds(Random.Range(2f, 5f));
        }
    }
}
