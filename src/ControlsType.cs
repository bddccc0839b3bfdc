/// <summary>
/// Names the two hand-orientation choices for the game's controls.
/// </summary>
public enum ControlsType
{
	LeftHanded,
	RightHanded
}
