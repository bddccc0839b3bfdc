/*
 * Stores the left- or right-handed choice as an int in PlayerPrefs and announces it through a
 * static event. The event fires once at Start and again after each setter writes.
 */
using System;
using UnityEngine;

public class Controls : MonoBehaviour {
    private const string ControlsTypePlayersPrefsKey = "ControlsType";

    public static event Action<ControlsTypeChangedArgs> OnControlsTypeChanged;

    public ControlsType CurrentControlsType {
        // The value is read from PlayerPrefs on every access. An unset key reads as 1, the same
        // value SetRightHandedControlsType stores.
        get { return (ControlsType) PlayerPrefs.GetInt(ControlsTypePlayersPrefsKey, 1); }
    }

    private void Start() {
        if (OnControlsTypeChanged != null) {
            OnControlsTypeChanged(new ControlsTypeChangedArgs(CurrentControlsType));
        }
    }

    public void SetLeftHandedControlsType() {
        PlayerPrefs.SetInt(ControlsTypePlayersPrefsKey, 0);
        if (OnControlsTypeChanged != null) {
            // The event argument re-reads the stored value, so listeners get what was just saved.
            OnControlsTypeChanged(new ControlsTypeChangedArgs(CurrentControlsType));
        }
    }

    public void SetRightHandedControlsType() {
        PlayerPrefs.SetInt(ControlsTypePlayersPrefsKey, 1);
        if (OnControlsTypeChanged != null) {
            OnControlsTypeChanged(new ControlsTypeChangedArgs(CurrentControlsType));
        }
    }
}

public class ControlsTypeChangedArgs {
    public ControlsTypeChangedArgs(ControlsType controlsType) {
        ControlsType = controlsType;
    }

    public ControlsType ControlsType { get; private set; }
}
