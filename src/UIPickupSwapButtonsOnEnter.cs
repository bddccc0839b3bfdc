/*
 * Swaps the attack button for a grab button while a collider stays in this trigger and pickup is
 * allowed, and swaps back on exit or after a throw. ToggleGameObjects keeps the two buttons
 * opposite and mirrors the state into PlayerInput.canPickup.
 */
using UnityEngine;

public class UIPickupSwapButtonsOnEnter : MonoBehaviour
{
    public static UIPickupSwapButtonsOnEnter Instance;

    [SerializeField]
    private GameObject GrabButton;
    [SerializeField]
    private GameObject AttackButton;

    void OnEnable()
    {
        Throwing.OnThrow += OnThrow;

        // Only the first enabled instance becomes Instance; later ones leave it as is.
        if (Instance == null)
        {
            Instance = this;
        }
    }

    private void OnDisable()
    {
        Throwing.OnThrow -= OnThrow;
    }

    void OnThrow(object sender, ThrowingActionArgs e)
    {
        ToggleGameObjects(false);
    }

    void OnTriggerExit()
    {
        if(!CharacterBehaviorState.Instance.CarryingPickup)
            ToggleGameObjects(false);
    }

    void OnTriggerStay(Collider other)
    {
        if(!GrabButton.activeSelf && CharacterBehaviorState.Instance.CarryingPickupAllowed)
        {
            ToggleGameObjects(true);
        }
    }

    public void ToggleGameObjects(bool show)
    {
        PlayerInput.Instance.canPickup = show;
        GrabButton.SetActive(show);
        AttackButton.SetActive(!show);
    }
}
