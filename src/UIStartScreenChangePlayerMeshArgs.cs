/// <summary>
/// Payload of UIStartScreen.OnPlayerMeshChange: which way the start screen asks the hero to change.
/// </summary>
public class UIStartScreenChangePlayerMeshArgs
{
    public UIStartScreenChangePlayerMeshArgs(UIStartScreen.PlayerMeshChange playerMeshChange)
    {
        PlayerMeshChange = playerMeshChange;
    }

    public UIStartScreen.PlayerMeshChange PlayerMeshChange { get; private set; }
}
