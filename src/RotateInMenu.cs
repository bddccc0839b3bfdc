/*
 * Menu character interaction: dragging spins the model around its vertical axis, and tapping plays
 * the next voice clip in turn and a feedback animation, with a 1.5 second cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateInMenu : MonoBehaviour
{
    [SerializeField] private Animator anim;
    [SerializeField] private Transform Viking;
    [SerializeField] private AudioSource au;
    [SerializeField] private AudioClip[] clips;
    private int clipIndex = 0;

    private bool isTaping;

    public void Rotate()
    {
        // Each unit of raw horizontal mouse movement turns the model 10 degrees, in the opposite
        // direction.
        if (Input.GetAxisRaw("Mouse X") != 0)
            Viking.localEulerAngles = new Vector3(Viking.localEulerAngles.x, Viking.localEulerAngles.y - Input.GetAxisRaw("Mouse X") * 10, Viking.localEulerAngles.z);
    }

    public void Tap()
    {
        // A coroutine starts on every tap, but one started during the cooldown exits at once.
        StartCoroutine(OnTap());
    }

    IEnumerator OnTap()
    {
        if (!isTaping)
        {
            isTaping = true;
            if (clips.Length > 0)
            {
                // Clips play round-robin: with three clips the order is 0, 1, 2, 0.
                au.PlayOneShot(clips[clipIndex]);
                clipIndex++;
                if (clipIndex == clips.Length)
                    clipIndex = 0;
            }
            anim.SetTrigger("FeedbackMenu");
            yield return new WaitForSeconds(1.5f);
            isTaping = false;
        }
    }
}
