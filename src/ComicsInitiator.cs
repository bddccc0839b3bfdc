/*
 * Activates the assigned comic object the first time any collider enters this trigger;
 * wasActivated keeps later entries from reopening it.
 */
using UnityEngine;

public class ComicsInitiator : MonoBehaviour
{
    [SerializeField]
    private GameObject myComics;
    
    private bool wasActivated = false;

    private void Start()
    {
        
    }

    void Update()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!wasActivated)
        {
            wasActivated = true;
            myComics.SetActive(true);
        }
    }
}
