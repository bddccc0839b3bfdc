/*
 * Shows myTutorial and hides itself when an object named Player enters its trigger. A TutorialRune
 * activator also hides itself at start while RuneObeliskAd's RuneObelisk is unavailable.
 */
using UnityEngine;

public class Activator : MonoBehaviour
{
    public GameObject myTutorial;

    private void Start()
    {
        if (myTutorial.name == "TutorialRune" && !GameObject.Find("RuneObeliskAd").GetComponent<RuneObelisk>().isAvailable)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.name == "Player")
        {
            myTutorial.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
