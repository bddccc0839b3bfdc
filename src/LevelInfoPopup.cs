/*
 * While something is inside this trigger, shows a copy of the first child as a HUD popup, fading
 * all its images and texts in over 0.3 s on entry and out on exit. The copy is made on the first
 * entry, parented under the HUD manager's transform with alpha zeroed, and reused after that.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LevelInfoPopup : MonoBehaviour
{
    private GameObject _infoPopup;
    private Image[] _images;
    private Text[] _texts;

    private const float _totalToggleTime = 0.3f;

    private GameObject _spawnedInfoPopup;

    private void Awake()
    {
        _infoPopup = transform.GetChild(0).gameObject;
    }

    private void OnTriggerEnter()
    {
        // The copy must exist first so that _images and _texts are filled before Toggle reads
        // them.
        if (_spawnedInfoPopup == null)
        {
            Spawn();
        }
        // Stopping any running fade keeps two fades from fighting. The new fade starts from its
        // fixed start alpha, not from the current one.
        StopAllCoroutines();
        StartCoroutine(Toggle(true));
    }

    private void OnTriggerExit()
    {
        StopAllCoroutines();
        StartCoroutine(Toggle(false));
    }

    private void Spawn()
    {
        _spawnedInfoPopup = Instantiate(_infoPopup);
        Transform infoPopupTransform = _spawnedInfoPopup.transform;

        // Passing false keeps the popup's local transform values. Making it the first sibling
        // draws it behind the other HUD children.
        infoPopupTransform.SetParent(Singleton<HUDUIManager>.Instance.transform, false);
        infoPopupTransform.SetAsFirstSibling();
        _images = _spawnedInfoPopup.GetComponentsInChildren<Image>();
        foreach (Image image in _images)
        {
            image.color = new Color(image.color.r, image.color.g, image.color.b, 0f);
        }
        _texts = _spawnedInfoPopup.GetComponentsInChildren<Text>();
        foreach (Text text in _texts)
        {
            text.color = new Color(text.color.r, text.color.g, text.color.b, 0f);
        }
    }

    private IEnumerator Toggle(bool visible)
    {
        float elapsedTime = 0f;
        float aFrom = visible ? 0f : 1f;
        float aTo = visible ? 1f : 0f;
        // Both colours are white, so each fade replaces the elements' own RGB and only alpha
        // varies.
        Color from = new Color(1f, 1f, 1f, aFrom);
        Color to = new Color(1f, 1f, 1f, aTo);

        while (elapsedTime < _totalToggleTime)
        {
            // Time is added before use and Color.Lerp clamps t at 1, so the final alpha reaches
            // the target. For example, 0.1 s frames fading in give alpha of about 0.33, 0.67, then
            // 1.
            elapsedTime += Time.deltaTime;
            foreach (Image image in _images)
            {
                image.color = Color.Lerp(from, to, elapsedTime / _totalToggleTime);
            }
            foreach (Text text in _texts)
            {
                text.color = Color.Lerp(from, to, elapsedTime / _totalToggleTime);
            }
            yield return null;
        }
    }
}
