/*
 * Keeps one instance of the selected character mesh as a child of this object and lets the start
 * screen cycle through the choices. Start restores the index from PlayerPrefs. Each change request
 * steps the index with wraparound and saves it. Each load destroys the old instance and loads the
 * prefab for that index from Resources. After every load, listeners get the new transform and the
 * loaded index, and a change request also raises OnPlayerMeshChanged afterward.
 */
using System;

using UnityEngine;

public class PlayerMeshManager : Singleton<PlayerMeshManager>
{
    public static event Action OnPlayerMeshChanged;

    public static event Action<Transform> OnPlayerMeshInstantiated;

    public static event Action<PlayerMeshLoadedArgs> OnPlayerMeshLoaded;

    private const string SelectedPlayerMeshIndexPlayerPrefsKey = "SelectedMeshIndex";

    private GameObject _instantiatedPlayerMesh;

    /// <summary>
    /// Choices run from 0 to 5, and the wraparound in OnPlayerMeshChange depends on this count.
    /// </summary>
    private int _playerMeshCount = 6;

    public int _selectedPlayerMeshIndex;

    public int SelectedPlayerMeshIndex { get { return _selectedPlayerMeshIndex; } }

    private void OnEnable()
    {
        UIMainMenuManager.OnStartScreen += OnMainMenuScreenWithPlayerMesh;

        UIMainMenuManager.OnSkillsScreen += OnMainMenuScreenWithPlayerMesh;

        UIStartScreen.OnPlayerMeshChange += OnPlayerMeshChange;

        LevelManager.OnLevelStart += OnLevelStart;
    }

    private void OnDisable()
    {
        UIMainMenuManager.OnStartScreen -= OnMainMenuScreenWithPlayerMesh;

        UIMainMenuManager.OnSkillsScreen -= OnMainMenuScreenWithPlayerMesh;

        UIStartScreen.OnPlayerMeshChange -= OnPlayerMeshChange;

        LevelManager.OnLevelStart -= OnLevelStart;
    }

    private void OnLevelStart()
    {
    }

    protected override void Awake()
    {
        base.Awake();

        // Default used before Start reads the saved value.
        _selectedPlayerMeshIndex = 1;
    }

    private void Start()
    {
        // The index saved by the last change, or 1 before any change.
        _selectedPlayerMeshIndex = PlayerPrefs.GetInt(SelectedPlayerMeshIndexPlayerPrefsKey, 1);

        InstantiatePlayerMesh();
    }

    /// <summary>
    /// Example with 6 meshes: Previous from 0 gives -1, which wraps to 5; Next from 5 gives 6,
    /// which wraps to 0.
    /// </summary>
    private void OnPlayerMeshChange(UIStartScreenChangePlayerMeshArgs uiStartScreenChangePlayerMeshArgs)
    {
        if (uiStartScreenChangePlayerMeshArgs.PlayerMeshChange == UIStartScreen.PlayerMeshChange.Previous)
        {
            --_selectedPlayerMeshIndex;

            if (_selectedPlayerMeshIndex < 0)
                _selectedPlayerMeshIndex = _playerMeshCount - 1;
        }
        else
        {
            ++_selectedPlayerMeshIndex;

            if (_selectedPlayerMeshIndex >= _playerMeshCount)
                _selectedPlayerMeshIndex = 0;
        }


        // Read back in Start, so the choice is loaded again on the next start.
        PlayerPrefs.SetInt(SelectedPlayerMeshIndexPlayerPrefsKey, _selectedPlayerMeshIndex);

        InstantiatePlayerMesh();

        if (OnPlayerMeshChanged != null)
            OnPlayerMeshChanged();
    }

    /// <summary>
    /// Menu screens create the mesh only when none exists, so returning to them keeps the current
    /// instance.
    /// </summary>
    private void OnMainMenuScreenWithPlayerMesh()
    {
        if (_instantiatedPlayerMesh == null)
            InstantiatePlayerMesh();
    }

    private void InstantiatePlayerMesh()
    {
        // Destroy takes effect at the end of the frame, so the old and new instances exist
        // together for the rest of this frame.
        if (_instantiatedPlayerMesh != null)
            GameObject.Destroy(_instantiatedPlayerMesh);

        // Loads the path CharacterMeshes/ followed by the index, such as CharacterMeshes/3, and
        // parents the copy to this object, keeping its local placement.
        _instantiatedPlayerMesh = GameObject.Instantiate(Resources.Load("CharacterMeshes/" + _selectedPlayerMeshIndex), transform, false) as GameObject;

        if (OnPlayerMeshInstantiated != null)
            OnPlayerMeshInstantiated(_instantiatedPlayerMesh.transform);

        if (OnPlayerMeshLoaded != null)
            OnPlayerMeshLoaded(new PlayerMeshLoadedArgs(_selectedPlayerMeshIndex));
    }
}

public class PlayerMeshLoadedArgs
{
    /// <summary>
    /// Nullable so that receivers can fall back when no index is given; this class always passes
    /// one.
    /// </summary>
    public int? Index { get; private set; }

    public PlayerMeshLoadedArgs(int? index)
    {
        Index = index;
    }
}
