/*
 * Moves a UI element right each frame at _speed. Once its anchored x reaches 1200, it jumps back
 * to -1200, so the element loops across the screen.
 */
using UnityEngine;

public class MainMenuCloud : MonoBehaviour
{
    
    private RectTransform _rectTransform;

    private float _speed = 1.5f;

	void Awake ()
    {
        _rectTransform = GetComponent<RectTransform>();
    }
	
	void Update ()
    {
        if (_rectTransform.anchoredPosition.x >= 1200.0f)
        {
            _rectTransform.anchoredPosition = new Vector2(-1200.0f, _rectTransform.anchoredPosition.y);
        }

        _rectTransform.Translate(Vector3.right * _speed * Time.deltaTime);
    }
}
