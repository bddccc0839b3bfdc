/*
 * Swings the Hand rectangle back and forth between pos2 and pos1 forever along a cosine, so it
 * slows near each end. Real-time waits keep it moving while the game is paused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HandMove : MonoBehaviour
{
    [SerializeField] private RectTransform Hand;
    [SerializeField] private Vector2 pos1;
    [SerializeField] private Vector2 pos2;

    private void Start()
    {
        StartCoroutine(IMove());
    }

    private IEnumerator IMove()
    {
        float x = 0, y = 0;

        float X = (pos2.x + pos1.x) / 2;
        float Y = (pos2.y + pos1.y) / 2;
        float dx2 = (pos2.x - pos1.x) / 2, dy2 = (pos2.y - pos1.y) / 2;

        float time = 0, dt = 0.02f;
        while (true)
        {
            // Example: with pos1 (0,0) and pos2 (100,0), time 0 gives 100, time 0.5 gives 50 and
            // time 1 gives 0.
            x = X + dx2 * Mathf.Cos(time * 1 * Mathf.PI);
            y = Y + dy2 * Mathf.Cos(time * 1 * Mathf.PI);

            Hand.anchoredPosition = new Vector2(x, y);

            time += dt;
            yield return new WaitForSecondsRealtime(dt);
        }
    }
}
