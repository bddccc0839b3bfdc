/*
 * Loads a portrait sprite chosen by the current level id into a sibling Image, waits for the
 * dialogue text to be filled, then sets a frame's height from the text length and switches itself
 * off.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FrameController : MonoBehaviour
{
    [SerializeField]
    Text text;
    [SerializeField]
    RectTransform MyRect;

    private void Start()
    {
        StartCoroutine(ShowPortraitAndFit());
    }

    IEnumerator ShowPortraitAndFit()
    {
        string path = "Gnome";

        if (Singleton<Goal>.Instance.CurrentLevelId < 7)
            path = "Jarl";

        Sprite spr = Resources.LoadAll<Sprite>(path)[0];
        transform.parent.GetChild(1).GetComponent<Image>().sprite = spr;

        yield return new WaitWhile(() =>
        {
            return text.text == string.Empty;
        });

        // Height steps by character count, keeping the width: 30 characters gives 65, 50 gives 95,
        // 120 gives 125.
        if (text.text.ToCharArray().Length <= 40)
            MyRect.sizeDelta = new Vector2(MyRect.sizeDelta.x, 65f);
        else if (text.text.ToCharArray().Length <= 80)
            MyRect.sizeDelta = new Vector2(MyRect.sizeDelta.x, 95f);
        else
            MyRect.sizeDelta = new Vector2(MyRect.sizeDelta.x, 125f);

        enabled = false;
    }

}
