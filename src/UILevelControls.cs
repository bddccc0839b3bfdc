/*
 * Moves the level's control buttons into a left-handed layout when the controls type changes,
 * copying anchors, anchored position and pivot from matching template RectTransforms; the handler
 * is registered only while the component is enabled.
 */
using UnityEngine;

public class UILevelControls : MonoBehaviour
{
    [SerializeField]
    private RectTransform[] _controlButtonRectTransforms;

    [SerializeField]
    private RectTransform[] _leftHandedRectTransforms;

    private void OnEnable()
    {
        Controls.OnControlsTypeChanged += OnControlsTypeChanged;
    }

    private void OnDisable()
    {
        Controls.OnControlsTypeChanged -= OnControlsTypeChanged;
    }

    private void OnControlsTypeChanged(ControlsTypeChangedArgs controlsTypeChangedArgs)
    {
        if (controlsTypeChangedArgs.ControlsType == ControlsType.RightHanded)
        {
            return;
        }

        // Entries pair by index, so _leftHandedRectTransforms needs at least as many elements as
        // _controlButtonRectTransforms; a right-handed change returns above and leaves the current
        // layout untouched.
        for (int i = 0; i < _controlButtonRectTransforms.Length; i++)
        {
            _controlButtonRectTransforms[i].anchorMin = _leftHandedRectTransforms[i].anchorMin;
            _controlButtonRectTransforms[i].anchorMax = _leftHandedRectTransforms[i].anchorMax;
            _controlButtonRectTransforms[i].anchoredPosition = _leftHandedRectTransforms[i].anchoredPosition;
            _controlButtonRectTransforms[i].pivot = _leftHandedRectTransforms[i].pivot;
        }
    }
}
