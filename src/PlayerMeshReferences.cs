/*
 * Gives other code, through the singleton, the sword and axe transforms, the animator and the mesh
 * object set in the inspector. It fires the MainMenuIdle animator trigger whenever a main menu
 * screen opens or the mesh changes. It also passes each RunStep call on as the static OnRunStep
 * event.
 */
using System;

using UnityEngine;

public class PlayerMeshReferences : Singleton<PlayerMeshReferences>
{
    public static event Action OnRunStep;

    [SerializeField]
    private Transform _swordTransform;

    [SerializeField]
    private Transform _axeTransform;

    [SerializeField]
    private Animator _animator;

    [SerializeField]
    private GameObject _mesh;

    public Transform SwordTransform { get { return _swordTransform; } }

    public Transform AxeTransform { get { return _axeTransform; } }

    public Animator Animator { get { return _animator; } }

    public GameObject Mesh { get { return _mesh; } }

    private int _mainMenuIdleAnimationHash;

    private void OnEnable()
    {
        UIMainMenuManager.OnStartScreen += StartMainMenuIdleAnimation;

        UIMainMenuManager.OnSkillsScreen += StartMainMenuIdleAnimation;

        PlayerMeshManager.OnPlayerMeshChanged += StartMainMenuIdleAnimation;
    }

    private void OnDisable()
    {
        UIMainMenuManager.OnStartScreen -= StartMainMenuIdleAnimation;

        UIMainMenuManager.OnSkillsScreen -= StartMainMenuIdleAnimation;

        PlayerMeshManager.OnPlayerMeshChanged -= StartMainMenuIdleAnimation;
    }

    protected override void Awake()
    {
        base.Awake();
        // Hashed once so that each trigger call avoids hashing the string again.
        _mainMenuIdleAnimationHash = Animator.StringToHash("MainMenuIdle");
    }

    private void StartMainMenuIdleAnimation()
    {
        Animator.SetTrigger(_mainMenuIdleAnimationHash);
    }

    /// <summary>
    /// Passes each call on to every OnRunStep subscriber, if there are any.
    /// </summary>
    public void RunStep()
    {
        if (OnRunStep != null)
            OnRunStep();
    }
}
