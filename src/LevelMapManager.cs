/*
 * Drives the level map: it reads saved progress from PlayerPrefs, colours each level marker by
 * which of its kill, coin and rune goals were met, unlocks bonus-level markers and keys, and
 * handles clicks on level and bonus buttons. Awake caches the markers' particle systems, reads the
 * saved position index and activates only the current path curve. Start then sets the star
 * materials, which fills has3stars, and only after that evaluates the bonus levels. Clicking the
 * next level moves the player along a curve before OnLevelButtonReached is raised; clicking a
 * passed level raises it at once.
 */
using UnityEngine;
using UnityEngine.UI;
using BansheeGz.BGSpline.Components;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// Derives from Singleton, whose Awake is overridden below and must still be run through
/// base.Awake.
/// </summary>
public class LevelMapManager : Singleton<LevelMapManager>
{
    #region Events
    /// <summary>
    /// Raised with the chosen level's saved results and goals, either after the player finishes
    /// walking to the next level or immediately for an already passed level.
    /// </summary>
    public static event Action<LevelCompletedActionArgs> OnLevelButtonReached;
    /// <summary>
    /// Raised by LoadLevel just before SceneLoadingManager.LoadScene is called.
    /// </summary>
    public static event Action OnLoadLevel;
    #endregion

    #region Serialized private fields
    /// <summary>
    /// One path curve per map position: the curve at index i is the one MoveToNextLevel enables to
    /// walk from level i to level i + 1, and InitCurves keeps only the current one active.
    /// </summary>
    [SerializeField]
    private BGCcCursorChangeLinear[] _cursorChangeLinears;

    /// <summary>
    /// One marker per level in level order; each marker's child ParticleSystem is collected in
    /// Awake, and CurrentLevelMapPosition reads its position.
    /// </summary>
    [SerializeField]
    private MeshRenderer[] _levelMeshRenderers;

    /// <summary>
    /// Indexed 0 to 7 by GetUunlockedMaterialsWithStarsIndex, one entry per combination of the
    /// three goal stars.
    /// </summary>
    [SerializeField]
    private Material[] _unlockedMaterialsWithStars;


    #endregion

    #region Public fields
    /// <summary>
    /// Uses the index cached in Awake, not the value currently stored in PlayerPrefs.
    /// </summary>
    public Vector3 CurrentLevelMapPosition 
    {
        get
        {
            return _levelMeshRenderers[_currentLevelMapPositionIndex].transform.position;
        }
    }

    /// <summary>
    /// Set true in Start; SetBonusLevelMat does nothing while it is false.
    /// </summary>
    public bool IsOnLevelMap;

    [SerializeField]
    private BonusLevelGo bonusLevelGo;
    [SerializeField]
    private MeshRenderer[] bonusLevelRends;
    /// <summary>
    /// Entry 0 is applied to a locked bonus marker and entry 1 to an unlocked one.
    /// </summary>
    [SerializeField]
    private Material[] bonusLevelMaterials;
    [SerializeField]
    private GameObject[] bonusLevelButtons;
    /// <summary>
    /// Shown when a locked bonus button is clicked; the two texts receive the first and last level
    /// numbers of the group that must be fully starred.
    /// </summary>
    [SerializeField]
    private GameObject bonusLevelNotAvailable;
    [SerializeField]
    private Text bonusLevelNotAvailableLVL1;
    [SerializeField]
    private Text bonusLevelNotAvailableLVL2;

    [SerializeField]
    private GameObject EnergyIcon;
    [SerializeField]
    private Text EnergyText;
    [SerializeField]
    private ParticleSystem energyParticleSystem;

    [SerializeField]
    private GameObject buttonPlay;
    [SerializeField]
    private GameObject buttonPlayVoid;

    /// <summary>
    /// Escape closes this panel if it is open and otherwise leaves the map.
    /// </summary>
    [SerializeField]
    private GameObject GoLVL;

    [SerializeField]
    private LoadingSceneManagerSelector LLL;

    /// <summary>
    /// Closing GoLVL is checked first, so a single Escape press never both closes the panel and
    /// loads the main menu.
    /// </summary>
    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (GoLVL.activeSelf)
            {
                GoLVL.SetActive(false);
            }
            else
            {
                LLL.LoadLevel("main_menu");
            }
        }
    }

    #endregion

    #region Private fields
    /// <summary>
    /// Taken from PlayerMeshReferences in Start, so it is still null during Awake.
    /// </summary>
    private Animator _playerAnimator;
    private string _idleAnimationKey = "LevelMapIdle";
    private string _moveAnimationKey = "LevelMapMove";
    /// <summary>
    /// PlayerPrefs key holding the number of passed levels, which is also the index of the marker
    /// the player stands on.
    /// </summary>
    public const string CurrentLevelMapPositionIndexPlayerPrefsKey = "CurrentLevelMapPositionIndex";
    /// <summary>
    /// Cached once in Awake and used to index the curve, marker and particle arrays.
    /// </summary>
    private int _currentLevelMapPositionIndex;
    private string _sceneNameCache;
    /// <summary>
    /// Parallel to _levelMeshRenderers; filled in Awake and played for every passed level.
    /// </summary>
    private List<ParticleSystem> _levelMeshesParticleSystems = new List<ParticleSystem>();
    /// <summary>
    /// One flag per level index 0 to 14, true when a passed level met all three goals; levels not
    /// yet passed stay false.
    /// </summary>
    private bool[] has3stars = new bool[15];
    /// <summary>
    /// One flag per bonus level, set by SetBonusLevelMat and read by OnBonusLevelMapButtonClick.
    /// </summary>
    private bool[] isBonusLevelAvailable = new bool[3];

    /// <summary>
    /// Reads PlayerPrefs on every access, unlike the field cached in Awake, and returns 0 when
    /// nothing is saved.
    /// </summary>
    public static int CurrentLevelMapPositionIndex
    {
        get { return PlayerPrefs.GetInt(CurrentLevelMapPositionIndexPlayerPrefsKey, 0); }
    }
    #endregion

    #region Initialization
    private void OnDisable()
    {
        UnityAdsManager.OnRefillEnergyAdShown -= HandleRefillEnergyAdResult;
    }

    /// <summary>
    /// Advances the saved position by one and stops at 14, the last index of has3stars. For
    /// example, 13 becomes 14, while 14 stays 14.
    /// </summary>
    public static void IncrementCurrentLevelMapPositionIndex()
    {
        int currentLevelMapPositionIndex = PlayerPrefs.GetInt(CurrentLevelMapPositionIndexPlayerPrefsKey, 0);

        if (currentLevelMapPositionIndex < 14)
        {
            PlayerPrefs.SetInt(CurrentLevelMapPositionIndexPlayerPrefsKey, currentLevelMapPositionIndex + 1);
        }
    }

    /// <summary>
    /// Particle systems must be collected before InitLevelMeshesParticleSystems indexes them, and
    /// the saved index must be read before InitCurves and that method use it.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        foreach (var meshRenderer in _levelMeshRenderers)
        {
            _levelMeshesParticleSystems.Add(meshRenderer.GetComponentInChildren<ParticleSystem>());
        }

        _currentLevelMapPositionIndex = PlayerPrefs.GetInt(CurrentLevelMapPositionIndexPlayerPrefsKey, 0);

        InitCurves();
        InitLevelMeshesParticleSystems();
    }

    /// <summary>
    /// A bonus level unlocks when every level in its group has three stars: indices 0–4 for bonus
    /// 0, 5–9 for bonus 1 and 10–13 for bonus 2. Unlocking swaps in material 1, turns on the
    /// marker's second child (playing its particle system for bonus 0, activating the object for
    /// the others), marks the level available and grants its key once.
    /// </summary>
    private void SetBonusLevelMat()
    {
        // Start sets IsOnLevelMap once has3stars is filled; before that the materials are left untouched.
        if (IsOnLevelMap)
        {
            if (has3stars[0] && has3stars[1] && has3stars[2] && has3stars[3] && has3stars[4])
            {
                bonusLevelRends[0].material = bonusLevelMaterials[1];
                bonusLevelRends[0].transform.GetChild(1).GetComponent<ParticleSystem>().Play();
                isBonusLevelAvailable[0] = true;
                CheckAddKey(0);
            }
            else
            {
                bonusLevelRends[0].material = bonusLevelMaterials[0];
            }

            if (has3stars[5] && has3stars[6] && has3stars[7] && has3stars[8] && has3stars[9])
            {
                bonusLevelRends[1].material = bonusLevelMaterials[1];
                bonusLevelRends[1].transform.GetChild(1).gameObject.SetActive(true);
                isBonusLevelAvailable[1] = true;
                CheckAddKey(1);
            }
            else
            {
                bonusLevelRends[1].material = bonusLevelMaterials[0];
            }

            if (has3stars[10] && has3stars[11] && has3stars[12] && has3stars[13])
            {
                bonusLevelRends[2].material = bonusLevelMaterials[1];
                bonusLevelRends[2].transform.GetChild(1).gameObject.SetActive(true);
                isBonusLevelAvailable[2] = true;
                CheckAddKey(2);
            }
            else
            {
                bonusLevelRends[2].material = bonusLevelMaterials[0];
            }
        }
    }

    /// <summary>
    /// Grants key n at most once per save, because the KeyReceived flag guards the counter. For
    /// example, keys 0 and 1 earned with no counter saved set BonusLevelKeysNumber to 1, then 2,
    /// and later visits leave it at 2.
    /// </summary>
    private void CheckAddKey(int n)
    {
        if (!PlayerPrefs.HasKey("KeyReceived" + n))
        {
            PlayerPrefs.SetInt("KeyReceived" + n, 1);
            if (!PlayerPrefs.HasKey("BonusLevelKeysNumber"))
            {
                PlayerPrefs.SetInt("BonusLevelKeysNumber", 1);
            }
            else
            {
                PlayerPrefs.SetInt("BonusLevelKeysNumber", PlayerPrefs.GetInt("BonusLevelKeysNumber") + 1);
            }

        }
    }

    /// <summary>
    /// Order matters: the star materials are set first because that fills has3stars, and
    /// IsOnLevelMap is set before SetBonusLevelMat so that method acts.
    /// </summary>
    private void Start()
    {
        Cursor.visible = true;

        _playerAnimator = Singleton<PlayerMeshReferences>.Instance.Animator;

        _playerAnimator.SetTrigger(_idleAnimationKey);

        SetLevelMapButtonsUnlockedMaterialWithStars();
        IsOnLevelMap = true;
        SetBonusLevelMat();
    }

    /// <summary>
    /// Scores each passed level from its saved results and picks one of eight marker materials.
    /// Unpassed levels keep all three flags false and get material 0. The loop runs over
    /// LevelNames.Names, so _levelMeshRenderers needs at least as many entries as that array.
    /// </summary>
    private void SetLevelMapButtonsUnlockedMaterialWithStars()
    {
        // Read once; every level with a lower index counts as passed.
        int currentLevelMapPositionIndex = CurrentLevelMapPositionIndex;
        for (int i = 0; i < Singleton<LevelNames>.Instance.Names.Length; i++)
        {
            bool killGoalStarIsAchieved = false;
            bool coinsGoalStarIsAchieved = false;
            bool runesGoalStarIsAchieved = false;

            if (i < currentLevelMapPositionIndex)
            {
                // Level numbers are 1-based, hence i + 1.
                LevelCompletedActionArgs arg = GetLevelCompletedActionArgs(i + 1);

                // Kill results are compared against the args' KillGoal.
                if (arg.KillResult >= arg.KillGoal)
                {
                    killGoalStarIsAchieved = true;
                }

                // A goal counts as met on equality, so 50 coins against a goal of 50 earns the
                // star.
                if (arg.CoinsResult >= arg.CoinsGoal)
                {
                    coinsGoalStarIsAchieved = true;
                }

                if (arg.RunesResult >= arg.RunesGoal)
                {
                    runesGoalStarIsAchieved = true;
                }
                // Only passed levels are written here; the current and later levels keep their
                // default false.
                has3stars[i] = killGoalStarIsAchieved && coinsGoalStarIsAchieved && runesGoalStarIsAchieved;
            }

            _levelMeshRenderers[i].material = _unlockedMaterialsWithStars[GetUunlockedMaterialsWithStarsIndex(killGoalStarIsAchieved, coinsGoalStarIsAchieved, runesGoalStarIsAchieved)];
        }
    }

    /// <summary>
    /// Maps the three flags to a material index: 0 for none; 1, 2 and 3 for kill, coins or runes
    /// alone; 4 for kill and coins; 5 for coins and runes; 6 for kill and runes; 7 for all three.
    /// For example, kill and runes met without coins gives 6.
    /// </summary>
    private int GetUunlockedMaterialsWithStarsIndex(bool killGoalStarIsAchieved, bool coinsGoalStarIsAchieved, bool runesGoalStarIsAchieved)
    {
        // 0
        if (!killGoalStarIsAchieved && !coinsGoalStarIsAchieved && !runesGoalStarIsAchieved)
        {
            return 0;
        }

        // 1
        if (killGoalStarIsAchieved && !coinsGoalStarIsAchieved && !runesGoalStarIsAchieved)
        {
            return 1;
        }

        // 2
        if (!killGoalStarIsAchieved && coinsGoalStarIsAchieved && !runesGoalStarIsAchieved)
        {
            return 2;
        }

        // 3
        if (!killGoalStarIsAchieved && !coinsGoalStarIsAchieved && runesGoalStarIsAchieved)
        {
            return 3;
        }

        // 4
        if (killGoalStarIsAchieved && coinsGoalStarIsAchieved && !runesGoalStarIsAchieved)
        {
            return 4;
        }

        // 5
        if (!killGoalStarIsAchieved && coinsGoalStarIsAchieved && runesGoalStarIsAchieved)
        {
            return 5;
        }

        // 6
        if (killGoalStarIsAchieved && !coinsGoalStarIsAchieved && runesGoalStarIsAchieved)
        {
            return 6;
        }

        // 7
        if (killGoalStarIsAchieved && coinsGoalStarIsAchieved && runesGoalStarIsAchieved)
        {
            return 7;
        }

        return -1; // error!
    }

    /// <summary>
    /// Deactivates every curve and reactivates only the one at the saved position, so that index
    /// must be lower than the number of curves.
    /// </summary>
    private void InitCurves()
    {
        for (int i = 0; i < _cursorChangeLinears.Length; i++)
        {
            _cursorChangeLinears[i].gameObject.SetActive(false);
        }

        _cursorChangeLinears[_currentLevelMapPositionIndex].gameObject.SetActive(true);
    }

    /// <summary>
    /// Plays the effect on each passed marker; with index 3, markers 0, 1 and 2 play.
    /// </summary>
    private void InitLevelMeshesParticleSystems()
    {
        for (int i = 0; i < _currentLevelMapPositionIndex; i++)
        {
            _levelMeshesParticleSystems[i].Play();
        }
    }
    #endregion

    #region Public API
    /// <summary>
    /// levelNumber is 1-based, and clicks that end a camera drag are ignored. With a saved index of
    /// 2, button 3 walks to the next level, buttons 1 and 2 show their results, and button 4 or
    /// higher falls into the locked branch.
    /// </summary>
    public void OnLevelMapButtonClick(int levelNumber)
    {
        if (Singleton<LevelMapDragCamera>.Instance.Dragged)
        {
            return;
        }

        Singleton<LevelMapAudioClipsReferences>.Instance.ClickPlay();

        if (levelNumber == _currentLevelMapPositionIndex + 1) // Next level
        {
            MoveToNextLevel(levelNumber);
        }
        else if (levelNumber <= _currentLevelMapPositionIndex) // Previous level
        {
            PreviousLevel(levelNumber);
        }
        else // Lock level
        {
            print(1);
            LockedLevel();
        }
    }

    /// <summary>
    /// bonusLevelNumber is 1-based, so values 1 to 3 map to isBonusLevelAvailable 0 to 2. An
    /// available level starts through BonusLevelGo; otherwise the panel shows the range of levels
    /// that need three stars.
    /// </summary>
    public void OnBonusLevelMapButtonClick(int bonusLevelNumber)
    {
        if (isBonusLevelAvailable[bonusLevelNumber - 1])
        {
            bonusLevelGo.Initiate(bonusLevelNumber);
        }
        else
        {
            bonusLevelNotAvailable.SetActive(true);
            bonusLevelNotAvailableLVL1.text = WhichLevels(bonusLevelNumber - 1)[0];
            bonusLevelNotAvailableLVL2.text = WhichLevels(bonusLevelNumber - 1)[1];
        }
    }

    /// <summary>
    /// Returns the first and last level number of group N as text; for N 0 to 2 these match the
    /// ranges SetBonusLevelMat checks (1–5, 6–10, 11–14). Any N outside 0 to 8 yields two empty
    /// strings.
    /// </summary>
    private string[] WhichLevels(int N)
    {
        string s1 = string.Empty, s2 = string.Empty;

        switch (N)
        {
            case 0:
                s1 = "1"; s2 = "5";
                break;
            case 1:
                s1 = "6"; s2 = "10";
                break;
            case 2:
                s1 = "11"; s2 = "14";
                break;
            case 3:
                s1 = "16"; s2 = "20";
                break;
            case 4:
                s1 = "21"; s2 = "25";
                break;
            case 5:
                s1 = "26"; s2 = "29";
                break;
            case 6:
                s1 = "31"; s2 = "35";
                break;
            case 7:
                s1 = "36"; s2 = "40";
                break;
            case 8:
                s1 = "41"; s2 = "44";
                break;
        }

        return new string[2] { s1, s2 };
    }

    private string WhichLevelsOLD(int N)
    {
        string levels = string.Empty;

        if (N == 0)
        {
            if (!has3stars[0])
            {
                levels += "  1  ";
            }

            if (!has3stars[1])
            {
                levels += "  2  ";
            }

            if (!has3stars[2])
            {
                levels += "  3  ";
            }
            if (!has3stars[3])
            {
                levels += "  4  ";
            }
            if (!has3stars[4])
            {
                levels += "  5  ";
            }
            return levels;
        }
        else
        {
            if (N == 1)
            {
                if (!has3stars[5])
                {
                    levels += "  6  ";
                }
                if (!has3stars[6])
                {
                    levels += "  7  ";
                }
                if (!has3stars[7])
                {
                    levels += "  8  ";
                }
                if (!has3stars[8])
                {
                    levels += "  9  ";
                }
                if (!has3stars[9])
                {
                    levels += "  10  ";
                }
                return levels;
            }
            else
            {
                if (N == 2)
                {
                    if (!has3stars[10])
                    {
                        levels += "  11  ";
                    }
                    if (!has3stars[11])
                    {
                        levels += "  12  ";
                    }
                    if (!has3stars[12])
                    {
                        levels += "  13  ";
                    }
                    if (!has3stars[13])
                    {
                        levels += "  14  ";
                    }
                    return levels;
                }
                else
                {
                    if (N == 3)
                    {
                        if (!has3stars[15])
                        {
                            levels += "  16  ";
                        }
                        if (!has3stars[16])
                        {
                            levels += "  17  ";
                        }
                        if (!has3stars[17])
                        {
                            levels += "  18  ";
                        }
                        if (!has3stars[18])
                        {
                            levels += "  19  ";
                        }
                        if (!has3stars[19])
                        {
                            levels += "  20  ";
                        }
                        return levels;
                    }
                    else
                    {
                        if (N == 4)
                        {
                            if (!has3stars[20])
                            {
                                levels += "  21  ";
                            }
                            if (!has3stars[21])
                            {
                                levels += "  22  ";
                            }
                            if (!has3stars[22])
                            {
                                levels += "  23  ";
                            }
                            if (!has3stars[23])
                            {
                                levels += "  24  ";
                            }
                            if (!has3stars[24])
                            {
                                levels += "  25  ";
                            }
                            return levels;
                        }
                        else
                        {
                            if (N == 5)
                            {
                                if (!has3stars[25])
                                {
                                    levels += "  26  ";
                                }
                                if (!has3stars[26])
                                {
                                    levels += "  27  ";
                                }
                                if (!has3stars[27])
                                {
                                    levels += "  28  ";
                                }
                                if (!has3stars[28])
                                {
                                    levels += "  29  ";
                                }
                                return levels;
                            }
                            else
                            {
                                if (N == 6)
                                {
                                    if (!has3stars[30])
                                    {
                                        levels += "  31  ";
                                    }
                                    if (!has3stars[31])
                                    {
                                        levels += "  32  ";
                                    }
                                    if (!has3stars[32])
                                    {
                                        levels += "  33  ";
                                    }
                                    if (!has3stars[33])
                                    {
                                        levels += "  34  ";
                                    }
                                    if (!has3stars[34])
                                    {
                                        levels += "  35  ";
                                    }
                                    return levels;
                                }
                                else
                                {
                                    if (N == 7)
                                    {
                                        if (!has3stars[35])
                                        {
                                            levels += "  36  ";
                                        }
                                        if (!has3stars[36])
                                        {
                                            levels += "  37  ";
                                        }
                                        if (!has3stars[37])
                                        {
                                            levels += "  38  ";
                                        }
                                        if (!has3stars[38])
                                        {
                                            levels += "  39  ";
                                        }
                                        if (!has3stars[39])
                                        {
                                            levels += "  40  ";
                                        }
                                        return levels;
                                    }
                                    else
                                    {
                                        if (N == 8)
                                        {
                                            if (!has3stars[40])
                                            {
                                                levels += "  41  ";
                                            }
                                            if (!has3stars[41])
                                            {
                                                levels += "  42  ";
                                            }
                                            if (!has3stars[42])
                                            {
                                                levels += "  43  ";
                                            }
                                            if (!has3stars[43])
                                            {
                                                levels += "  44  ";
                                            }
                                            return levels;
                                        }
                                        return string.Empty;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    private void LockedLevel()
    {
    }

    /// <summary>
    /// Shows an already passed level without moving the player by raising the event with its saved
    /// results.
    /// </summary>
    private void PreviousLevel(int levelNumber)
    {
        if (OnLevelButtonReached != null)
        {
            OnLevelButtonReached(GetLevelCompletedActionArgs(levelNumber));
        }
    }

    /// <summary>
    /// Enables the curve component at the current index, and the coroutine then polls that same
    /// curve.
    /// </summary>
    private void MoveToNextLevel(int levelNumber)
    {
        _cursorChangeLinears[_currentLevelMapPositionIndex].enabled = true;

        StartCoroutine(MovingToNextLevel(levelNumber));
    }

    /// <summary>
    /// Keeps the move animation on while waiting one frame at a time for the curve to report
    /// Stopped, then switches back and raises OnLevelButtonReached. If the curve never stops, the
    /// event is never raised. The cached index is not advanced here.
    /// </summary>
    private IEnumerator MovingToNextLevel(int levelNumber)
    {
        _playerAnimator.SetBool(_moveAnimationKey, true);

        while (!_cursorChangeLinears[_currentLevelMapPositionIndex].Stopped)
        {
            yield return null;
        }

        _playerAnimator.SetBool(_moveAnimationKey, false);

        if (OnLevelButtonReached != null)
        {
            OnLevelButtonReached(GetLevelCompletedActionArgs(levelNumber));
        }
    }

    /// <summary>
    /// Reads results from PlayerPrefs under keys formatted with the 0-based level index and takes
    /// the goals from LevelManager; a missing result reads as 0. For example, levelNumber 3 reads
    /// index 2 and KillGoals[2]. The fourth constructor argument is always 0.
    /// </summary>
    private LevelCompletedActionArgs GetLevelCompletedActionArgs(int levelNumber)
    {
        int levelIndex = levelNumber - 1;

        int coinsResult = PlayerPrefs.GetInt(string.Format(LevelManager.LevelResultsCoinsResultPlayerPrefsKeyFormat, levelIndex), 0);
        int coinsGoal = LevelManager.CoinsAmountGoal;
        int killResult = PlayerPrefs.GetInt(string.Format(LevelManager.LevelResultsKillResultPlayerPrefsKeyFormat, levelIndex), 0);
        float killGoal = LevelManager.KillGoals[levelIndex];
        int runesResult = PlayerPrefs.GetInt(string.Format(LevelManager.LevelResultsRunesResultPlayerPrefsKeyFormat, levelIndex), 0);
        int runesGoal = LevelManager.RunesAmountGoal;
        return new LevelCompletedActionArgs(levelNumber, Singleton<LevelNames>.Instance.Names[levelNumber - 1], coinsResult, 0, coinsGoal, killResult, killGoal, runesResult, runesGoal);
    }

    /// <summary>
    /// Raises OnLoadLevel before handing the scene name to SceneLoadingManager.
    /// </summary>
    public void LoadLevel(string sceneName)
    {
        if (OnLoadLevel != null)
        {
            OnLoadLevel();
        }

        SceneLoadingManager.LoadScene(sceneName);
    }

    IEnumerator NewLoadScene(string sceneName)
    {
        buttonPlay.SetActive(false);
        buttonPlayVoid.SetActive(true);
        gameObject.GetComponent<AudioSource>().Play();
        StartCoroutine(Particle());
        float t = 0;

        while (t < 1.5f)
        {
            t += Time.deltaTime;
            EnergyIcon.transform.localScale = new Vector3(1 + t / 3, 1 + t / 3, 1);

            yield return null;
        }

        int energy = 5;
        int.TryParse(EnergyText.text, out energy);
        energy--;
        EnergyText.text = energy.ToString();

        while (t > 0)
        {
            t -= Time.deltaTime;

            EnergyIcon.transform.localScale = new Vector3(1 + t / 3, 1 + t / 3, 1);

            yield return null;
        }

        if (OnLoadLevel != null)
        {
            OnLoadLevel();
        }

        SceneLoadingManager.LoadScene(sceneName);
    }

    IEnumerator Particle()
    {
        energyParticleSystem.Play();

        yield return new WaitForSeconds(1.0f);

        energyParticleSystem.Stop();
    }
    #endregion

    #region Event handlers
    private void HandleRefillEnergyAdResult()
    {
        UnityAdsManager.OnRefillEnergyAdShown -= HandleRefillEnergyAdResult;

        SceneLoadingManager.LoadScene(_sceneNameCache);
    }
    #endregion
}
