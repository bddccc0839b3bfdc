/*
 * Shows the seven daily bonus days, drawing the days already reached at full opacity and fading
 * the rest to alpha 0.4. It reads the saved BonusChestDayNumber each time the view is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class DayRewardChangeView : MonoBehaviour
{
    #region Fields

    [SerializeField] private Image[] imagesGold;
    [SerializeField] private Image[] imagesGoldBorder;
    [SerializeField] private Image[] imagesRune;
    [SerializeField] private Image[] imagesRuneBorder;
    
    #endregion
    
    #region MonoBehaviour handling

    private void OnEnable()
    {
        // A missing key reads as 1, and the stored value minus 1 is the count of opaque days: a
        // stored 4 makes indices 0 to 2 opaque and 3 to 6 faded.
        int day = PlayerPrefs.GetInt("BonusChestDayNumber", 1) - 1;
        // A result of 0 (a stored 1) becomes 7, so all seven days are drawn opaque; each array
        // needs seven entries and the stored value must stay within 1..8.
        if (day == 0)
            day = 7;
        for (int i = 0; i < day; i++)
        {
            imagesGold[i].color = new Color(1f, 1f, 1f, 1f);
            imagesGoldBorder[i].color = new Color(1f, 1f, 1f, 1f);
            imagesRune[i].color = new Color(1f, 1f, 1f, 1f);
            imagesRuneBorder[i].color = new Color(1f, 1f, 1f, 1f);
        }

        for (int i = day; i < 7; i++)
        {
            imagesGold[i].color = new Color(1f, 1f, 1f, 0.4f);
            imagesGoldBorder[i].color = new Color(1f, 1f, 1f, 0.4f);
            imagesRune[i].color = new Color(1f, 1f, 1f, 0.4f);
            imagesRuneBorder[i].color = new Color(1f, 1f, 1f, 0.4f);
        }
    }

    #endregion
}
