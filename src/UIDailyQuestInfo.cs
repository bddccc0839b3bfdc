/*
 * Shows a short banner when a daily quest is completed. The quest's localized name is written,
 * then every child Image and the text fade in, stay for two seconds and fade out. Show chains the
 * two Toggle fades around the wait.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIDailyQuestInfo : MonoBehaviour
{
    [SerializeField]
    private Text _text;

    private Image[] _images;

    private const float _showTime = 2f;
    private const float _totalToggleTime = 0.3f;

    private void OnEnable()
    {
        DailyQuestsManager.OnDailyQuestCompleted += OnDailyQuestCompleted;
    }

    private void OnDisable()
    {
        DailyQuestsManager.OnDailyQuestCompleted -= OnDailyQuestCompleted;
    }

    private void Awake()
    {
        _images = GetComponentsInChildren<Image>();
    }

    private void OnDailyQuestCompleted(DailyQuestCompletedArgs dailyQuestCompletedArgs)
    {
        // Stopping first means that a completion during a running banner restarts it from the
        // fade-in, instead of two fades fighting over the colors.
        StopAllCoroutines();
        StartCoroutine(Show());

        _text.text = DailyQuestsManager.Instance.DailyQuestNameLocalized(dailyQuestCompletedArgs.DailyQuestType);
    }

    private IEnumerator Show()
    {
        yield return StartCoroutine(Toggle(true));
        yield return new WaitForSeconds(_showTime);
        yield return StartCoroutine(Toggle(false));
    }

    /// <summary>
    /// Color.Lerp clamps its factor to 1, so the last frame lands on the target; with 0.1 s frames,
    /// alpha goes 0.33, 0.67, 1. The color is pure white, so any tint on the images or text is
    /// replaced.
    /// </summary>
    private IEnumerator Toggle(bool visible)
    {
        var elapsedTime = 0f;

        var aFrom = visible ? 0: 1;
        var aTo = visible ? 1 : 0;

        var from = new Color(1, 1, 1, aFrom);
        var to = new Color(1, 1, 1, aTo);

        while(elapsedTime < _totalToggleTime)
        {
            elapsedTime += Time.deltaTime;

            foreach (var image in _images)
            {
                image.color = Color.Lerp(from, to, elapsedTime / _totalToggleTime);
            }

            _text.color = Color.Lerp(from, to, elapsedTime / _totalToggleTime);

            yield return null;
        }
    }
}
