/*
 * Builds a center-pivoted sprite from back, leaving out its first pixel column and row, and shows
 * it in image.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextureToSpriteConverter : MonoBehaviour
{
    [SerializeField] private Image image;
    [SerializeField] private Texture2D back;

    private void Start()
    {
        Sprite sprite = Sprite.Create(back, new Rect(1, 1, back.width - 1, back.height - 1), new Vector2(0.5f, 0.5f));
        image.sprite = sprite;
    }
}
