/*
 * Pulses an Image's colour back and forth between two colours, taking halfPeriod seconds in each
 * direction.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Flasher : MonoBehaviour
{

    [SerializeField] private Image im;
    [SerializeField] private Color from, to;
    [SerializeField] private float halfPeriod;
    /// <summary>
    /// Time position within the current half-cycle, moving between 0 and halfPeriod.
    /// </summary>
    private float t = 0;
    Coroutine Flashing;
    private bool rising = true;

    private void Start()
    {
        Flashing = StartCoroutine(Flash());
    }

    IEnumerator Flash()
    {
        while (true)
        {
            if (rising)
            {
                // The phase flips only after t passes its bound, so t can overshoot by one frame.
                if (t < halfPeriod)
                {
                    im.color = ColorLerp(from, to, t / halfPeriod);
                    // The colour is set before t advances, so it reflects the previous frame's
                    // position. Each direction switch spends one frame without a colour update.
                    t += Time.deltaTime;
                    yield return null;
                }
                else
                {
                    rising = false;
                    yield return null;
                }
            }
            else
            {
                if (t > 0)
                {
                    im.color = ColorLerp(from, to, t / halfPeriod);
                    t -= Time.deltaTime;
                    yield return null;
                }
                else
                {
                    rising = true;
                    yield return null;
                }
            }
        }
    }

    /// <summary>
    /// Mathf.Lerp clamps a to 0..1, so an overshooting t still yields the end colour.
    /// </summary>
    Color ColorLerp(Color c1, Color c2, float a)
    {
        return new Color(Mathf.Lerp(c1.r, c2.r, a), Mathf.Lerp(c1.g, c2.g, a), Mathf.Lerp(c1.b, c2.b, a), Mathf.Lerp(c1.a, c2.a, a));
    }
}
