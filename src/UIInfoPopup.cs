/*
 * Holds a popup's character icon and text from the inspector, exposed read-only so other code can
 * fill them.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIInfoPopup: MonoBehaviour
{
    [SerializeField]
    private Image _characterIcon;
    [SerializeField]
    private Text _text;

    public Image CharacterIcon
    {
        get { return _characterIcon; }
    }

    public Text Text
    {
        get { return _text; }
    }
}
