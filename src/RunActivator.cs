/*
 * Shows myTutorial and deactivates itself once an object named Player has spent more than
 * timerToActivate seconds inside this trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RunActivator : MonoBehaviour
{
    public GameObject myTutorial;
    public float timerToActivate;
    /// <summary>
    /// timer is never reset on exit, so time spent inside adds up over separate visits.
    /// </summary>
    private float timer;
    private bool isActive;
    IEnumerator countCoroutine;

    IEnumerator CountTimeInside()
    {
        while (isActive)
        {
            // This is scaled deltaTime, so the count stands still while Time.timeScale is 0.
            timer += Time.deltaTime;
            if (timer > timerToActivate)
            {
                isActive = false;
                myTutorial.SetActive(true);
                gameObject.SetActive(false);
            }
            yield return null;
        }
    }
    
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            countCoroutine = CountTimeInside();
            isActive = true;
            StartCoroutine(countCoroutine);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            if (isActive)
            {
                isActive = false;
                StopCoroutine(countCoroutine);
            }
        }
    }
}
