/*
 * Each frame, writes the player's world x and y into the first two child Text components, which
 * are collected once in Start. At least two Text components are required.
 */
using UnityEngine.UI;
using UnityEngine;

public class DebugPosition : MonoBehaviour
{
    private Text[] _texts;
    private void Start()
    {
        _texts = GetComponentsInChildren<Text>();
    }
    private void Update()
    {
        _texts[0].text = Singleton<PlayerMove>.Instance.transform.position.x.ToString();
        _texts[1].text = Singleton<PlayerMove>.Instance.transform.position.y.ToString();
    }
}
