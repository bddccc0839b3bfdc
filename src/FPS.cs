/*
 * Shows a frames-per-second counter, refreshed every 0.2 seconds of real time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FPS : Singleton<FPS>
{
    [SerializeField] private Text text;

    private void Start()
    {
        StartCoroutine(Count());
    }

    IEnumerator Count()
    {
        float fps;
        while (true)
        {
            // Uses only the last frame's delta. A delta of 0.016 gives 62.5, shown as "62".
            fps = 1.0f / Time.deltaTime;
            text.text = ((int)fps).ToString();
            yield return new WaitForSecondsRealtime(0.2f);
        }
    }
}
