/*
 * Opens a chest once: it animates the cap, briefly shows a pooled rune with particles, and raises
 * OnRuneCollected. The opened state is saved in PlayerPrefs under a key built from the level and
 * the chest's object name. Start resolves both pools and calls Init. Init restores a chest opened
 * in an earlier session by posing its cap open and setting the flag that blocks Open. A newly
 * opened chest is written to PlayerPrefs only when Goal raises OnGoalEnter, so opening it without
 * reaching the goal leaves no saved record.
 */
using System;
using System.Collections;
using Lean;
using UnityEngine;

public class Chest : MonoBehaviour
{
    #region Fields
    
    /// <summary>
    /// This is the outer key around the chest id: if CurrentLevelId formats as 3 and the object is
    /// named Chest1, the full key is "CollectedChestIds[3.Chest1]".
    /// </summary>
    private const string _collectedChestIdsPlayerPrefsKeyFormat = "CollectedChestIds[{0}]";
    private const string _collectedChestIdFormat = "{0}.{1}";
    [SerializeField] private Transform _cap;
    private GameObject _rune;
    [SerializeField] private AvailablePools _particlesPoolName;
    private LeanPool _particlesPool;
    [SerializeField] private Transform _runeSpawnTransform;
    [SerializeField] private AvailablePools _runePoolName;
    private LeanPool _runePool;
    [SerializeField] private float _particlesTime = 1f;
    /// <summary>
    /// Set either by Open or by Init for a saved chest; it both blocks reopening and is what
    /// OnGoalEnter checks before saving.
    /// </summary>
    private bool _opened;
    public static event Action OnRuneCollected;
    public static event Action OnOpenedBefore;
    private AudioSource _audioSource;

    /// <summary>
    /// Seconds spent rotating the cap in Opening; RuneShowDelay is the extra wait before the rune
    /// is despawned, so the rune stays visible for about 0.5 s in total.
    /// </summary>
    private const float CapOpeningTime = 0.25f;
    private const float RuneShowDelay = 0.25f;

    #endregion

    #region Properties

    public static string CollectedChestIdFormat => _collectedChestIdFormat;

    public static string CollectedChestIdsPlayerPrefsKeyFormat => _collectedChestIdsPlayerPrefsKeyFormat;

    #endregion

    #region MonoBehaviour handling

    private void Awake()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        Goal.OnGoalEnter += OnGoalEnter;
    }

    private void OnDisable()
    {
        Goal.OnGoalEnter -= OnGoalEnter;
    }

    private void Init()
    {
        // The id comes from the current level id and this GameObject's name, so two chests with
        // the same name in one level share one saved flag.
        string collectedChestId = string.Format(_collectedChestIdFormat, Singleton<Goal>.Instance.CurrentLevelId,
            gameObject.name);

        string key = string.Format(_collectedChestIdsPlayerPrefsKeyFormat, collectedChestId);

        // A missing key reads as 0, meaning not opened.
        bool opened = Convert.ToBoolean(PlayerPrefs.GetInt(key, 0));
        if (opened)
        {
            OnOpenedBefore?.Invoke();

            _opened = true;
            // Keeps the cap's x and y angles and sets z to 110, the z angle Opening ends at, so a
            // restored chest looks already opened.
            _cap.transform.rotation = Quaternion.Euler(_cap.transform.rotation.eulerAngles.x,
                _cap.transform.rotation.eulerAngles.y, 110f);
            // This is the same layer change Open makes, so a restored chest ends up in the same
            // layer as one opened this session.
            gameObject.layer = _cap.gameObject.layer;
        }
    }

    private void OnGoalEnter(OnGoalEnterArgs onGoalEnterArgs)
    {
        // Chests that were never opened write nothing, so their key stays absent and reads as 0
        // next time.
        if (!_opened)
            return;

        string collectedChestId = string.Format(_collectedChestIdFormat, Singleton<Goal>.Instance.CurrentLevelId,
            gameObject.name);

        string key = string.Format(_collectedChestIdsPlayerPrefsKeyFormat, collectedChestId);

        PlayerPrefs.SetInt(key, 1);
    }

    #endregion

    #region Private methods

    private void Start()
    {
        Init();
        // A None name leaves the pool null; Sequence and SpawnParticles use both pools directly,
        // so a chest that will be opened needs both names set.
        if (_particlesPoolName != AvailablePools.None)
            _particlesPool = Singleton<PoolManager>.Instance.Pools[_particlesPoolName.ToString()];
        if (_runePoolName != AvailablePools.None)
            _runePool = Singleton<PoolManager>.Instance.Pools[_runePoolName.ToString()];
    }

    public void Open()
    {
        if (_opened)
            return;

        // The layer and flag change before the coroutine starts, so a second Open call in the same
        // frame returns at the guard.
        gameObject.layer = _cap.gameObject.layer;

        _opened = true;

        if (_audioSource != null)
        {
            _audioSource.Play();
        }

        StartCoroutine(Sequence());
    }

    private IEnumerator Sequence()
    {
        GameObject rune = _runePool.FastSpawn(_runeSpawnTransform.position, _runeSpawnTransform.rotation);
        SpawnParticles();
        // Waiting on the nested coroutine makes the rune delay start only after the cap has
        // finished rotating.
        yield return StartCoroutine(Opening());
        yield return new WaitForSeconds(RuneShowDelay);
        _runePool.FastDespawn(rune);
        OnRuneCollected?.Invoke();
    }

    private IEnumerator Opening()
    {
        Quaternion localQuaternionFrom = _cap.transform.localRotation;
        Quaternion localQuaternionTo = Quaternion.Euler(0f, 0f, 110f);
        var time = CapOpeningTime;
        float originalTime = time;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            // The blend value rises from 0 toward 1: with 0.1 s frames, time goes 0.15, 0.05,
            // -0.05, giving 0.4, 0.8, 1.2, and Quaternion.Lerp clamps 1.2 to 1, so the last frame
            // lands exactly on the target.
            _cap.localRotation = Quaternion.Lerp(localQuaternionFrom, localQuaternionTo, 1 - time / originalTime);
            yield return null;
        }
    }

    private void SpawnParticles()
    {
        GameObject particles = _particlesPool.FastSpawn(_runeSpawnTransform.position, Quaternion.identity);
        // The despawn is scheduled _particlesTime seconds ahead, so the effect plays out without
        // another coroutine.
        _particlesPool.FastDespawn(particles, _particlesTime);
    }

    #endregion
}
