using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The rest of the main menu, built after MainMenuScene's managers and screens: the settings (sound, quality,
	/// tutorials), language, controls, premium and developers screens, the energy bar and its no-energy popup, the
	/// premium reward popup, the rate-us prompt, the reminders, the hero's turntable, the season backdrop and the
	/// debug panel.
	/// </summary>
	public static class MainMenuExtras
	{
		private static readonly Color Gold = new Color(1f, 0.8f, 0f);
		private static readonly Color Grey = new Color(0.6f, 0.6f, 0.6f);

		/// <summary>Screen area (pixels) over the hero and over the premium screen's viking that takes taps and drags.</summary>
		public static readonly Rect HeroArea = new Rect(760f, 240f, 400f, 600f);

		public static void Create(Transform canvas)
		{
			UIMainMenuManager manager = Find<UIMainMenuManager>();
			Settings(Child(canvas, "Settings"), manager);
			Language(Child(canvas, "Language"), manager);
			Controls(Child(canvas, "Controls"), manager);
			Developers(Child(canvas, "Developers"), manager);
			Energy(canvas);
			Premium(canvas, Child(canvas, "Premium"), manager);
			RateUsPrompt(canvas);
			Reminders();
			HeroTurntable();
			Backdrop(canvas);
			DebugPanel(canvas);
		}

		private static Transform Child(Transform parent, string name)
		{
			return parent.Cast<Transform>().First(child => child.name == name);
		}

		private static T Find<T>() where T : Component
		{
			return Host.FindAll<T>().First();
		}

		/// <summary>Sound toggles, quality levels, the tutorials reset and the way to the language, controls and developers screens.</summary>
		private static void Settings(Transform t, UIMainMenuManager manager)
		{
			L("SettingsTitle", t, "main_menu.settings.title");

			Transform sound = Obj("SoundToggles", t).transform;
			UISoundManager soundView = Add<UISoundManager>(sound.gameObject);
			Set(soundView, "_music", Toggle("Music", sound, soundView.OnMusicToggleClick));
			Set(soundView, "_sound", Toggle("Sound", sound, soundView.OnSoundToggleClick));
			Set(soundView, "_ambient", Toggle("Ambient", sound, soundView.OnAmbientToggleClick));

			Transform quality = Obj("Quality", t).transform;
			QualSet qualSet = null;
			Toggle low = Add<Toggle>(Button("QualityLowButton", quality, () => qualSet.SetQuality(0)).gameObject);
			Toggle medium = Add<Toggle>(Button("QualityMediumButton", quality, () => qualSet.SetQuality(1)).gameObject);
			Toggle high = Add<Toggle>(Button("QualityHighButton", quality, () => qualSet.SetQuality(2)).gameObject);
			qualSet = Add<QualSet>(quality.gameObject, "l", low, "m", medium, "h", high, "v", new[] { 0, 2, 4 });

			// Shows the level tutorials again: one listener a tutorial key the level's hints are kept by.
			PrefSet prefSet = Add<PrefSet>(Obj("Prefs", t));
			Button tutorials = Button("ShowTutorialsButton", t, () => prefSet.SetInt0("TutorialJump"));
			tutorials.onClick.AddListener(() => prefSet.SetInt0("TutorialGate"));
			tutorials.onClick.AddListener(() => prefSet.SetInt0("TutorialRune"));

			Button("LanguageButton", t, manager.Language);
			Button("ControlsButton", t, manager.Controls);
			Button("DevelopersButton", t, manager.Developers);
			Button("SettingsBackButton", t, manager.StartScreen);
		}

		/// <summary>A sound toggle button whose image shows the on or off sprite.</summary>
		private static ToggleAudio Toggle(string name, Transform parent, UnityAction onClick)
		{
			Button button = Button(name + "Button", parent, onClick);
			ToggleAudio toggle = new ToggleAudio();
			Set(toggle, "_image", Add<Image>(button.gameObject));
			Set(toggle, "_enabledSprite", new Sprite { name = name + "On" });
			Set(toggle, "_disabledSprite", new Sprite { name = name + "Off" });
			return toggle;
		}

		private static void Language(Transform t, UIMainMenuManager manager)
		{
			LocalizationManager localization = Find<LocalizationManager>();
			L("LanguageTitle", t, "main_menu.language.title");
			Add<UILanguage>(Obj("LanguageList", t), "_activeLanguageColor", Gold, "_inactiveLanguageColor", Grey,
				"_ruLanguageText", Text("RuLanguageText", Button("RuLanguageButton", t, localization.SetRuLanguage).transform, "Русский"),
				"_enLanguageText", Text("EnLanguageText", Button("EnLanguageButton", t, localization.SetEnLanguage).transform, "English"),
				"_csLanguageText", Text("CsLanguageText", Button("CsLanguageButton", t, localization.SetCsLanguage).transform, "Čeština"));
			Button("LanguageBackButton", t, manager.SettingsScreen);
		}

		/// <summary>Left- or right-handed level buttons; the level's UILevelControls moves them when it starts.</summary>
		private static void Controls(Transform t, UIMainMenuManager manager)
		{
			L("ControlsTitle", t, "main_menu.controls.title");
			global::Controls controls = Add<global::Controls>(Obj("ControlsType", t));
			Add<UIControls>(t.gameObject, "_activeColor", Gold, "_inactiveColor", Grey,
				"_leftHandedText", Text("LeftHandedText", Button("LeftHandedButton", t, controls.SetLeftHandedControlsType).transform, "Left-handed"),
				"_rightHandedText", Text("RightHandedText", Button("RightHandedButton", t, controls.SetRightHandedControlsType).transform, "Right-handed"));
			Button("ControlsBackButton", t, manager.SettingsScreen);
		}

		private static void Developers(Transform t, UIMainMenuManager manager)
		{
			L("DevelopersTitle", t, "main_menu.developers.title");
			GoURL link = Add<GoURL>(Obj("DevelopersLinks", t));
			Button("DevelopersSiteButton", t, () => link.OpenURL("https://example.com/developers"));
			Button("DevelopersBackButton", t, manager.SettingsScreen);
		}

		/// <summary>
		/// The energy bar (count, countdown, add button) and the no-energy popup: a refill by ad, going premium
		/// (UIConfirmGoPremium), or closing it.
		/// </summary>
		private static void Energy(Transform canvas)
		{
			GameObject bar = Obj("Energy", canvas);
			GameObject popup = Obj("NoEnergyPopup", canvas, default(Vector3), false);
			L("NoEnergyText", popup.transform, "main_menu.no_energy");
			UIEnergyManager view = Add<UIEnergyManager>(bar, "_noEnergyPopup", popup,
				"_energyCountText", Text("EnergyCountText", bar.transform), "_energyTimerText", Text("EnergyTimerText", bar.transform, "00:00"));
			Button("EnergyButton", bar.transform, view.OnEnergyWrapClick);
			Set(view, "_addEnergyButton", Button("AddEnergyButton", bar.transform, () => view.ToggleNoEnergyPopup(true)));
			UnityAdsManager ads = Find<UnityAdsManager>();
			Button("RefillEnergyAdButton", popup.transform, ads.ShowRefillEnergyAd).onClick.AddListener(view.CloseNoEnergyPopup);
			UIConfirmGoPremium goPremium = Add<UIConfirmGoPremium>(popup);
			Button("GoPremiumButton", popup.transform, goPremium.Confirm);
			Set(view, "_closeButton", Button("NoEnergyCloseButton", popup.transform, view.CloseNoEnergyPopup).gameObject);
		}

		/// <summary>
		/// The premium screen and the reward popup beside it. The buy button is the store's purchase button: it asks
		/// the billing service, whose stand-in answers unpaid, so its purchase-complete callback
		/// (PremiumManager.OnPurchaseComplete) is never called from here.
		/// </summary>
		private static void Premium(Transform canvas, Transform t, UIMainMenuManager manager)
		{
			L("PremiumTitle", t, "main_menu.premium.title");
			Button("BuyPremiumButton", t, () => Debug.Log("Billing: premium purchase refused (not paid)"));
			Button("PremiumBackButton", t, manager.StartScreen);

			GameObject viking = Obj("PremiumViking", t);
			RotateInMenu rotate = Add<RotateInMenu>(viking, "anim", Add<Animator>(viking), "Viking", viking.transform,
				"au", Add<AudioSource>(viking), "clips", new[] { new AudioClip { name = "VikingShout0" }, new AudioClip { name = "VikingShout1" } });
			PointerTrigger pointer = Add<PointerTrigger>(viking, "area", HeroArea);
			pointer.drag.AddListener(rotate.Rotate);
			pointer.click.AddListener(rotate.Tap);

			GameObject popup = Obj("PremiumRewardPopup", canvas, default(Vector3), false);
			L("PremiumRewardText", popup.transform, "main_menu.premium.reward");
			UIPremiumRewardPopup reward = Add<UIPremiumRewardPopup>(Obj("PremiumRewardUI", canvas), "_popup", popup);
			Button("PremiumRewardOkButton", popup.transform, reward.OnOk);
		}

		/// <summary>RateUs (MainMenuScene) opens this prompt at start; each choice goes back to it.</summary>
		private static void RateUsPrompt(Transform canvas)
		{
			GameObject popup = Obj("RateUsPopup", canvas, default(Vector3), false);
			L("RateUsText", popup.transform, "main_menu.rate_us.question");
			UIRateUs view = Add<UIRateUs>(Obj("RateUsUI", canvas), "_popup", popup);
			Button("RateButton", popup.transform, view.Rate);
			Button("RateLaterButton", popup.transform, view.Later);
			Button("RateCloseButton", popup.transform, view.Close);
		}

		/// <summary>
		/// Notificator keeps itself across scene loads, as if it came with the first scene, so it is made once; the
		/// reminders are one, three and seven days away.
		/// </summary>
		private static void Reminders()
		{
			if (Notificator.Instance == null)
				Add<Notificator>(Obj("Notificator"), "not1", 86400, "not2", 3 * 86400, "not3", 7 * 86400);
			Add<LocalNotificationManager>(Obj("LocalNotifications"), "FirstNotificationSeconds", 86400, "SecondNotificationSeconds", 3 * 86400);
		}

		/// <summary>
		/// The hero stands on a turntable: CharacterRotate turns its first child (the hero, then each newly loaded
		/// mesh) on drags and plays a voice line on a tap.
		/// </summary>
		private static void HeroTurntable()
		{
			GameObject hero = GameObject.Find("Hero");
			GameObject turntable = Obj("HeroTurntable", null, hero.transform.position);
			hero.transform.SetParent(turntable.transform, true);
			AudioClip[] voices = new AudioClip[10];
			for (int i = 0; i < voices.Length; i++) voices[i] = new AudioClip { name = "HeroVoice" + i };
			CharacterRotate rotate = Add<CharacterRotate>(turntable, "_camera", GameObject.Find("PlayerMeshCamera"),
				"myAudio", Add<AudioSource>(turntable), "attackSound", voices);
			PointerTrigger pointer = Add<PointerTrigger>(turntable, "area", HeroArea);
			pointer.down.AddListener(rotate.ClickOnCharacter);
			pointer.drag.AddListener(rotate.Drag);
			pointer.up.AddListener(rotate.ClickUpCharacter);
		}

		/// <summary>One platform set and canvas backdrop a season, a log sprite and shadow a season.</summary>
		private static void Backdrop(Transform canvas)
		{
			int seasons = LevelNames.SeasonsLevelIdRanges.Length;
			Sprite[] logs = new Sprite[seasons];
			GameObject[] shadows = new GameObject[seasons];
			for (int i = 0; i < seasons; i++)
			{
				int season = i;
				string path = "MainMenuBackground/" + i + "/";
				if (Resources.LoadAll<GameObject>(path + "Platforms").Length == 0)
				{
					Resources.Register(path + "Platforms", Prefab("Season" + season + "Platforms"));
					Resources.Register(path + "CanvasBackground", Prefab("Season" + season + "CanvasBackground"));
				}
				logs[i] = new Sprite { name = "Log" + i };
				shadows[i] = Obj("LogShadow" + i, canvas);
			}
			Add<MainMenuBackgroundManager>(Obj("MainMenuBackground"), "_RTPlatformCamera", Add<Camera>(Obj("PlatformCamera")).transform,
				"_canvasTransform", canvas, "_brevnoImage", Image("LogImage", canvas), "_brevnoSprites", logs, "_brevnoShadows", shadows);
		}

		/// <summary>
		/// What the controls setting and the debug panel put in every level (LevelScene.Common calls it): Controls
		/// raises the saved handedness at start and UILevelControls then moves the action buttons to their
		/// left-handed places (bottom left instead of bottom right); DebugPosition shows the hero's x and y.
		/// </summary>
		public static void InLevel(LevelParts parts)
		{
			string[] names = { "AttackButton", "GrabButton", "JumpButton", "RangeButton" };
			Vector2[] places = { new Vector2(160f, 160f), new Vector2(160f, 160f), new Vector2(360f, 120f), new Vector2(160f, 360f) };
			Transform layout = Obj("LeftHandedLayout", parts.Hud.transform, default(Vector3), false).transform;
			RectTransform[] buttons = new RectTransform[names.Length];
			RectTransform[] leftHanded = new RectTransform[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				buttons[i] = Place(Child(parts.Controls.transform, names[i]).gameObject, new Vector2(1f, 0f), new Vector2(-places[i].x, places[i].y));
				leftHanded[i] = Place(Obj(names[i] + "LeftHanded", layout), Vector2.zero, places[i]);
			}
			Add<UILevelControls>(parts.Hud, "_controlButtonRectTransforms", buttons, "_leftHandedRectTransforms", leftHanded);
			Add<global::Controls>(parts.Hud);

			GameObject readout = Obj("DebugPosition", parts.Hud.transform);
			Text("DebugPositionX", readout.transform);
			Text("DebugPositionY", readout.transform);
			Add<DebugPosition>(readout);
		}

		private static RectTransform Place(GameObject go, Vector2 anchor, Vector2 position)
		{
			RectTransform rect = go.AddComponent<RectTransform>();
			rect.anchorMin = anchor;
			rect.anchorMax = anchor;
			rect.pivot = new Vector2(0.5f, 0.5f);
			rect.anchoredPosition = position;
			return rect;
		}

		/// <summary>Cheats, the frame rate and the scene name; DebugManager is MainMenuScene's (it must wake first).</summary>
		private static void DebugPanel(Transform canvas)
		{
			Transform t = Obj("DebugPanel", canvas).transform;
			CheatButton cheat = Add<CheatButton>(t.gameObject, "levelToOpen", 5);
			Button("CheatGoldButton", t, cheat.CheatGold);
			Button("CheatLevelButton", t, cheat.CheatLVL);
			Button("DeletePrefsButton", t, cheat.DeletePrefs);
			Add<FPS>(Obj("FPS", t), "text", Text("FPSText", t));
			Add<DebugSceneName>(Text("SceneNameText", t).gameObject);
		}
	}

	/// <summary>
	/// The event system's part for an object the player touches (an EventTrigger in the scene): pointer down inside
	/// the area, drag while held and moved (the engine's "Mouse X" axis gives the move), pointer up, and a
	/// click when the press was not dragged.
	/// </summary>
	public class PointerTrigger : MonoBehaviour
	{
		public Rect area;
		public UnityEvent down = new UnityEvent();
		public UnityEvent drag = new UnityEvent();
		public UnityEvent up = new UnityEvent();
		public UnityEvent click = new UnityEvent();

		private bool _pressed;
		private bool _dragged;
		private Vector3 _last;

		private void Update()
		{
			Vector3 mouse = Input.mousePosition;
			if (Input.GetMouseButtonDown(0))
			{
				if (mouse.x < area.x || mouse.x > area.x + area.width || mouse.y < area.y || mouse.y > area.y + area.height) return;
				_pressed = true;
				_dragged = false;
				_last = mouse;
				down.Invoke();
			}
			else if (_pressed && Input.GetMouseButton(0) && mouse != _last)
			{
				_dragged = true;
				_last = mouse;
				drag.Invoke();
			}
			else if (_pressed && !Input.GetMouseButton(0))
			{
				_pressed = false;
				up.Invoke();
				if (!_dragged) click.Invoke();
			}
		}
	}
}
