/*
 * Fills achievement UI entries with data from AchievementsManager and raises
 * OnTakeAchievementRewardClick when a reward button is clicked. It can also pulse a button image
 * by fading its alpha in and out in a loop. Awake maps each entry of the serialized array to an
 * AchievementsType by its index. Start then calls InitAchievements to fill in counts, reward
 * amounts and button states.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
	
public class UIAchievementsManager : Singleton < UIAchievementsManager > 
{
	[SerializeField]
	private UIAchievement[] _achievements;
	[SerializeField]
	private Image _activeButtonImage;

	private const string CountTextFormat = "{0}/{1}";
    private readonly Dictionary < AchievementsType, UIAchievement > _uiAchievementsDictionary = new Dictionary < AchievementsType, UIAchievement >();
	private Coroutine _animatingButtonCoroutine;
	private Color _activeColor = Color.white;
	private Color _inactiveColor = new Color ( 1, 1, 1, 0 );
	private const float _animateButtonTime = 0.5f;

    protected override void Awake() {
		base.Awake();
        for (int i = 0; i < _achievements.Length; i++) {
            // Array order must match the numeric values of AchievementsType. For example, element
            // 2 maps to the enum value 2.
            _uiAchievementsDictionary.Add( ( AchievementsType ) i, _achievements[i] );
        }
    }

    private void Start () {
		InitAchievements();
	}

    public static event Action < TakeAchievementRewardClickArgs > OnTakeAchievementRewardClick;

    /// <summary>
    /// Only raises the event. A rewarded achievement's button is hidden on the next
    /// InitAchievements call.
    /// </summary>
    private void TakeReward ( AchievementsType achievementsType ) {
        if ( OnTakeAchievementRewardClick != null ) {
            OnTakeAchievementRewardClick.Invoke ( new TakeAchievementRewardClickArgs ( achievementsType ) );
        }
    }

    private IEnumerator Toggle( Image image, bool visible ) {
        float elapsedTime = 0.0f;
        float aFrom = visible ? 0 : 1;
        float aTo = visible ? 1 : 0;
		Color from = new Color(1, 1, 1, aFrom);
		Color to = new Color( 1, 1, 1, aTo);
		// For example, 0.25 seconds into a fade-in, t is 0.5, so alpha is 0.5. The assignment
		// after the loop sets the exact target value.
		while ( elapsedTime < _animateButtonTime ) {
			elapsedTime += Time.deltaTime;

			image.color = Color.Lerp (from, to, elapsedTime / _animateButtonTime );
			yield return null;
		}
		image.color = to; 
	}

    /// <summary>
    /// Fades in over 0.5 seconds and out over 0.5 seconds, repeating until stopped. Yielding each
    /// Toggle waits for that fade to finish.
    /// </summary>
    private IEnumerator AnimatingButton() {
        while ( true ) {
            yield return Toggle( _activeButtonImage, true );
            yield return Toggle( _activeButtonImage, false );
        }
    }

	public void AnimateButton( bool active ) {
		if (active) {
            // The running loop is stopped first, so two loops never fight over the image color.
            if (_animatingButtonCoroutine != null) {
			    StopCoroutine ( _animatingButtonCoroutine );
            }
			_animatingButtonCoroutine = StartCoroutine ( AnimatingButton() );
			// StartCoroutine runs up to its first yield straight away. This line overrides that
			// first faded color, so the image is opaque white until the next frame.
			_activeButtonImage.color = _activeColor;
		} else {
            if (_animatingButtonCoroutine != null) {
                StopCoroutine ( _animatingButtonCoroutine );
            }
			_animatingButtonCoroutine = null;
			_activeButtonImage.color = _inactiveColor;
		}
	}

    /// <summary>
    /// Each call replaces the listener on every unrewarded button, so a click pays once.
    /// </summary>
    public void InitAchievements() {
        // The indexer throws if an achievement type has no UI entry.
        foreach ( var achievementPair in Singleton < AchievementsManager >.Instance.Achievements ) {
            if ( achievementPair.Value.ShowProgress ) {
                _uiAchievementsDictionary[achievementPair.Key].CountText.text =
                    string.Format( CountTextFormat, achievementPair.Value.CurrentProgress,
                        achievementPair.Value.GoalProgress );
            }
            else {
                // When progress is not shown, the count text's parent object is hidden.
                _uiAchievementsDictionary[achievementPair.Key].CountText.
                    transform.parent.gameObject.SetActive( false );
            }
            


            _uiAchievementsDictionary[achievementPair.Key].RewardCountText.text = achievementPair.Value.
               RewardCount.ToString();
            // The button is clickable only once progress reaches the goal. For example, 3/5 is
            // disabled and 5/5 is enabled.
            _uiAchievementsDictionary[achievementPair.Key].TakeRewardButton.interactable = achievementPair.Value.CurrentProgress >= achievementPair.Value.GoalProgress;

            if ( achievementPair.Value.Rewarded ) {
                _uiAchievementsDictionary[achievementPair.Key].TakeRewardButton.gameObject.SetActive(false);
            }
            else {
                // The lambda captures this local copy, so each button reports its own key.
                KeyValuePair < AchievementsType, Achievement > achievement = achievementPair;
                _uiAchievementsDictionary[achievementPair.Key].TakeRewardButton.onClick.RemoveAllListeners();
                _uiAchievementsDictionary[achievementPair.Key].TakeRewardButton.onClick.AddListener(
                    () => TakeReward( achievement.Key ) );
            }
        }
    }
}

/// <summary>
/// Carries the achievement type of a clicked reward button.
/// </summary>
public class TakeAchievementRewardClickArgs
{
    public TakeAchievementRewardClickArgs(AchievementsType achievementType) {
        AchievementType = achievementType;
    }

    public AchievementsType AchievementType {
        get; 
        private set;
    }
}

/// <summary>
/// Holds the count text, reward text and button of one achievement. It is serializable so it can be
/// set in the inspector.
/// </summary>
[Serializable]
public class UIAchievement 
{
    [SerializeField]
    private Text _countText;
    [SerializeField]
    private Text _rewardCountText;
    [SerializeField]
    private Button _takeRewardButton;

    public Text CountText {
        get { return _countText; }
    }
    public Text RewardCountText {
        get { return _rewardCountText; }
    }
    public Button TakeRewardButton {
        get { return _takeRewardButton; }
    }
}
