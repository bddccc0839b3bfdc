/*
 * Listens for controls type changes from Controls while enabled, and holds inspector colors and
 * texts for the left-handed and right-handed options.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIControls : MonoBehaviour
{
    [SerializeField]
    private Color _activeColor;
    [SerializeField]
    private Color _inactiveColor;
    [SerializeField]
    private Text _leftHandedText;
    [SerializeField]
    private Text _rightHandedText;

    private void OnEnable()
    {
        Controls.OnControlsTypeChanged += OnControlsTypeChanged;
    }

    private void OnDisable()
    {
        Controls.OnControlsTypeChanged -= OnControlsTypeChanged;
    }

    /// <summary>
    /// Checks LeftHanded first and RightHanded second, so any other value matches neither branch.
    /// </summary>
    private void OnControlsTypeChanged(ControlsTypeChangedArgs controlsTypeChangedArgs)
    {
        if(controlsTypeChangedArgs.ControlsType == ControlsType.LeftHanded)
        {
        }
        else if(controlsTypeChangedArgs.ControlsType == ControlsType.RightHanded)
        {
        }
    }
}
