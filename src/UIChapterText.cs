/*
 * Chapter text panel that moves itself into the HUD and raises a start event when it first runs,
 * then raises a continue event and hides itself on click.
 */
using System;
using UnityEngine;

public class UIChapterText : MonoBehaviour
{
    public static event Action OnChapterTextStart;
    public static event Action OnChapterTextContinue;

    private void Start()
    {
        transform.SetParent(HUDUIManager.Instance.transform, false);
        transform.SetAsLastSibling();

        if(OnChapterTextStart != null) OnChapterTextStart();
    }

    public void OnContinueClick()
    {
        if(OnChapterTextContinue != null) OnChapterTextContinue();

        gameObject.SetActive(false);
    }
}
