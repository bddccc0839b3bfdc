/*
 * Lets the player spin the menu character by dragging, and plays a feedback animation and voice
 * clip when it is tapped. Rotation is turned on by the start screen event and off by reset. A
 * press records the pointer position. Drags beyond a small threshold turn the target around Y in
 * proportion to mostly horizontal movement. A release without dragging starts the Click sequence.
 */
using UnityEngine;
using System.Collections;

public class CharacterRotate : MonoBehaviour
{
    [SerializeField]
    private Camera _camera;

    [SerializeField]
    private LayerMask _layerMask;

    [SerializeField]
    private AudioSource myAudio;

    [SerializeField] 
    private AudioClip[] attackSound;

    private bool isPlaying;

    /// <summary>
    /// Minimum pointer movement in pixels before a press counts as a drag.
    /// </summary>
    private const float _threshold = 9.0f;

    private Vector3 _v3Pos;
    private bool _canRotate;
    private bool _clickOnCharacter;

    [SerializeField]
    private Transform _rotateTransform;
    private bool _dragged;

    private const string FeedbackMenuAnimatorKey = "FeedbackMenu";

    void OnEnable()
    {
        UIMainMenuManager.OnReset += UIMainMenuManagerOnReset;
        UIMainMenuManager.OnStartScreen += UIMainMenuManagerOnStartScreen;
        PlayerMeshManager.OnPlayerMeshInstantiated += OnPlayerMeshInstantiated;
    }

    void OnDisable()
    {
        UIMainMenuManager.OnReset -= UIMainMenuManagerOnReset;
        UIMainMenuManager.OnStartScreen -= UIMainMenuManagerOnStartScreen;
        PlayerMeshManager.OnPlayerMeshInstantiated -= OnPlayerMeshInstantiated;
    }

    private void OnPlayerMeshInstantiated(Transform instantiatedTransform)
    {
        _rotateTransform = instantiatedTransform;
    }

    private void UIMainMenuManagerOnStartScreen()
    {
        _canRotate = true;
    }

    private void UIMainMenuManagerOnReset()
    {
        _canRotate = false;
    }

    void Start()
    {
        // The first child is the default target until a mesh-instantiated event supplies a new
        // one.
        _rotateTransform = transform.GetChild(0);
    }

    public void ClickOnCharacter()
    {
        if (!_canRotate)
            return;

        _dragged = false;
        _v3Pos = Input.mousePosition;
    }

    public void ClickUpCharacter()
    {
        if (!_canRotate)
            return;

        // isPlaying stays true for the whole Click sequence, so taps during it are ignored.
        if (!_dragged && !isPlaying)
        {
            StartCoroutine(Click());

        }
    }

    IEnumerator Click()
    {
        isPlaying = true;
        Singleton<PlayerMeshReferences>.Instance.Animator.SetTrigger(FeedbackMenuAnimatorKey);
        yield return new WaitForSeconds(0.3f);
        int i = 0;
        int mesh = Singleton<PlayerMeshManager>.Instance._selectedPlayerMeshIndex;
        // Meshes 0, 2 and 4 use clips 0–4, and others use clips 5–9. Random.Range's int upper
        // bound is exclusive, so attackSound needs at least ten entries.
        if(mesh == 0 || mesh == 2 || mesh == 4)
        {
            i = Random.Range(0, 5);
        }
        else
        {
            i = Random.Range(5, 10);
        }
        
        myAudio.PlayOneShot(attackSound[i]);
        yield return new WaitForSeconds(1.0f);
        isPlaying = false;
    }

    public void Drag()
    {
        if (!_canRotate)
            return;

        OnDrag();
    }

    private void OnDrag()
    {
        Vector3 v3Direction = Input.mousePosition - _v3Pos; //normalized direction

        v3Direction.Normalize();
        float v3Dot = Vector3.Dot(v3Direction, Vector3.up); //dot on Y
        if ((_v3Pos - Input.mousePosition).sqrMagnitude < _threshold * _threshold)
            return;
        _dragged = true;

        // Only drags within 60 degrees of horizontal rotate the target. The anchor then moves to
        // the pointer, so each step uses only the new movement.
        if (v3Dot < 0.5f && v3Dot > -0.5f) //we are in X
        {
            v3Dot = Vector3.Dot(v3Direction, Vector3.right); //dot on X
            HorizontalMovement(v3Dot);
            _v3Pos = Input.mousePosition;
        }
    }

    void HorizontalMovement(float f)
    {
        // Half a degree per pixel from the old anchor; a 40-pixel drag to the right gives -20
        // degrees.
        float degreesToAdd = Vector3.Distance(_v3Pos, Input.mousePosition) * 0.5f;
        if (f >= 0.5f) //we are right
            degreesToAdd *= -1;
        else degreesToAdd *= 1;
        _rotateTransform.rotation = Quaternion.Euler(_rotateTransform.rotation.eulerAngles.x, _rotateTransform.rotation.eulerAngles.y + degreesToAdd, _rotateTransform.rotation.eulerAngles.z);
    }
}
