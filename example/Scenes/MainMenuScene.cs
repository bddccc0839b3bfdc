/*
 * Builds the main menu as a GameObject hierarchy in code. Create makes the managers first, then
 * the cameras, the hero, the bonus chest, the canvas popups and the screens, and last hands the
 * canvas to the extras builder. Each private helper builds one screen or popup under the parent it
 * is given. It adds that screen's view component before the buttons, so every listener binds to a
 * live target. References returned along the way reach UIMainMenuManager through Set by field name
 * only at the end of Create, once every object exists.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static Example.Build;

namespace Example
{
	/// <summary>
	/// The main menu: the managers, the hero with its weapon holders, the bonus chest, and under "Canvas" the
	/// start screen with its buttons, the skills, weapon and store screens, the daily quests and achievements
	/// popups, the chest popups, the purchase and not-enough popups and the exit prompt. The other screens are
	/// empty here; MainMenuExtras fills them. Awake order follows creation order: DebugManager comes before
	/// BonusChestManager (its restore reads DebugManager), SoundManager before the extras' UISoundManager, and
	/// UIPlayerMeshStore before PlayerMeshStore.
	/// </summary>
	public static class MainMenuScene
	{
		/// <summary>
		/// Number of hero prefabs HeroMeshes makes sure can be loaded, indices 0 to 5 under
		/// CharacterMeshes/. The hero store's cost list in HeroStore has one entry for each, so the
		/// two must change together.
		/// </summary>
		public const int HeroCount = 6;
		/// <summary>
		/// Handed to BonusChestManager as its RestoreHours when the component is added.
		/// </summary>
		public const float BonusChestRestoreHours = 24f;

		/// <summary>
		/// Gold marks the equipped weapon's text and the active store tab; White is the default
		/// weapon text and the inactive tab color.
		/// </summary>
		private static readonly Color32 Gold = new Color32(255, 200, 0, 255);
		private static readonly Color32 White = new Color32(255, 255, 255, 255);

		public static void Create()
		{
			// Managers.
			Add<DebugManager>(Obj("DebugManager"));
			Add<PremiumManager>(Obj("PremiumManager"));
			Add<SoundManager>(Obj("SoundManager"));
			Add<EnergyManager>(Obj("EnergyManager"));
			Add<LocalizationManager>(Obj("LocalizationManager"));
			Add<UnityAdsInitializer>(Obj("UnityAdsInitializer"));
			Add<UnityAdsManager>(Obj("UnityAdsManager"));
			Add<SocialManager>(Obj("SocialManager"));
			Add<Inventory>(Obj("Inventory"));
			GameData.Skills(Obj("SkillsManager"));
			GameData.Weapons(Obj("WeaponManager"));
			Add<StoreManager>(Obj("StoreManager"));
			// Kept so the daily quests take button can call its Reward directly.
			DailyQuestsManager dailyQuestsManager = Add<DailyQuestsManager>(Obj("DailyQuestsManager"));
			Add<AchievementsManager>(Obj("AchievementsManager"));
			Add<BonusChestManager>(Obj("BonusChestManager"), "RestoreHours", BonusChestRestoreHours);
			Add<RateUs>(Obj("RateUs"), "_storeUrl", "market://details?id=com.example.game");
			// Kept for the play button, which loads the scene named levelmap through it.
			LoadingSceneManagerSelector levelLoader = Add<LoadingSceneManagerSelector>(Obj("LevelLoader"));
			Transform audio = Obj("MainMenuAudio").transform;
			// Each clip entry is a child AudioSource named after its key plus Sound, such as
			// ClickSound, holding a clip named after the key.
			Add<MainMenuAudioClipsReferences>(audio.gameObject, "_click", Sound(audio, "Click"), "_changeWeapon", Sound(audio, "ChangeWeapon"),
				"_buyShop", Sound(audio, "BuyShop"), "_records", Sound(audio, "Records"), "_weapons", Sound(audio, "Weapons"),
				"_store", Sound(audio, "Store"), "_skills", Sound(audio, "Skills"));

			// Cameras: the UI camera, the hero's render camera, and the 3D weapons camera with the weapon models.
			Camera uiCamera = Add<Camera>(Obj("UICamera"));
			Camera heroCamera = Add<Camera>(Obj("PlayerMeshCamera"));
			// Created inactive, so this camera and the weapon models below it start off; the
			// manager receives it as _3DWeaponsCamera.
			GameObject weapons3D = Obj("Weapons3D", null, default(Vector3), false);
			Add<Camera>(weapons3D);
			// One inactive placeholder for each weapon index, passed to the weapon screen in the
			// tab order axe, sword, throwing.
			GameObject[] axeMeshes = Meshes("AxeMesh", weapons3D.transform);
			GameObject[] swordMeshes = Meshes("SwordMesh", weapons3D.transform);
			GameObject[] throwingMeshes = Meshes("ThrowingMesh", weapons3D.transform);

			// The hero: PlayerMeshManager loads CharacterMeshes/N under it; SetWeapon puts the equipped weapon
			// model in the holders.
			HeroMeshes();
			GameObject hero = Obj("Hero");
			// HeroMeshes has just run, so every CharacterMeshes path is registered before this
			// component is added and loads them; swapping the two steps would add it before those
			// paths exist.
			Add<PlayerMeshManager>(hero);
			// Prefabs named MenuAxe0, MenuAxe1 and so on, so entry i of Axes and Swords is weapon
			// i of its type; both holders are children of the hero.
			GameObject[] axes = new GameObject[GameData.WeaponsPerType];
			GameObject[] swords = new GameObject[GameData.WeaponsPerType];
			for (int i = 0; i < GameData.WeaponsPerType; i++)
			{
				axes[i] = Prefab("MenuAxe" + i);
				swords[i] = Prefab("MenuSword" + i);
			}
			Add<SetWeapon>(hero, "AxeParent", Obj("AxeHolder", hero.transform).transform,
				"SwordParent", Obj("SwordHolder", hero.transform).transform, "Axes", axes, "Swords", swords);

			// The bonus chest: the model (UIMainMenuManager's _chest, hidden on the skills and weapon screens)
			// with its cap, tap button, ad icon and countdown; BonusChest sits on the parent, which stays active.
			GameObject bonusChest = Obj("BonusChest");
			Add<AudioSource>(bonusChest);
			GameObject chest = Obj("ChestModel", bonusChest.transform);
			Transform cap = Obj("Cap", chest.transform).transform;
			// The timer and the ad icon start hidden; BonusChest receives both, plus the countdown
			// text that begins at 00:00.
			GameObject timer = Obj("ChestTimer", chest.transform, default(Vector3), false);
			Text timerText = Text("ChestTimerText", timer.transform, "00:00");
			GameObject adIcon = Obj("ChestAdButton", chest.transform, default(Vector3), false);
			BonusChest chestView = Add<BonusChest>(bonusChest, "_cap", cap,
				"_readyParticleSystem", Add<ParticleSystem>(Obj("ReadyParticles", chest.transform)),
				"_goldShineParticleSystem", Add<ParticleSystem>(Obj("GoldShineParticles", chest.transform)),
				"_adIcon", adIcon, "_timer", timer, "_timerText", timerText);
			// The tap button sits on the chest model and so hides with it, while its click goes to
			// the BonusChest on the parent that stays active.
			Button("ChestButton", chest.transform, chestView.OnClick);

			Transform canvas = Obj("Canvas").transform;

			// Coins and runes.
			GameObject wallet = Obj("Wallet", canvas);
			wallet.AddComponent<RectTransform>();
			Add<UIMainMenuCommon>(wallet, "_coinsText", Text("CoinsText", wallet.transform), "_runesText", Text("RunesText", wallet.transform));

			// Popups over every screen.
			GameObject purchasePopup = Popup(canvas, "PurchasePopup", "main_menu.purchase.question");
			// Popup builds the popup inactive with its question text. The UI component sits on a
			// separate active object beside it, so the component keeps running while the popup is
			// hidden.
			UIPurchasePopup purchase = Add<UIPurchasePopup>(Obj("PurchasePopupUI", canvas), "_purchasePopup", purchasePopup,
				"_buyButton", Button("PurchaseBuyButton", purchasePopup.transform));
			// Cancel hides the popup through the component's Toggle; the buy button gets no
			// listener here, only the reference passed above.
			Button("PurchaseCancelButton", purchasePopup.transform, () => purchase.Toggle(false));
			GameObject notEnoughCoinsPopup = Popup(canvas, "NotEnoughCoinsPopup", "main_menu.not_enough_coins");
			UINotEnoughCoins notEnoughCoins = Add<UINotEnoughCoins>(Obj("NotEnoughCoinsUI", canvas), "_notEnoughCoins", notEnoughCoinsPopup);
			Button("NotEnoughCoinsCloseButton", notEnoughCoinsPopup.transform, () => notEnoughCoins.Toggle(false));
			GameObject notEnoughRunesPopup = Popup(canvas, "NotEnoughRunesPopup", "main_menu.not_enough_runes");
			UINotEnoughRunes notEnoughRunes = Add<UINotEnoughRunes>(Obj("NotEnoughRunesUI", canvas), "_notEnoughRunes", notEnoughRunesPopup);
			Button("NotEnoughRunesCloseButton", notEnoughRunesPopup.transform, () => notEnoughRunes.Toggle(false));
			GameObject watchAdPopup = Popup(canvas, "ChestAdPopup", "main_menu.bonus_chest.watch_ad");
			UIBonusChestWatchAdPopup watchAd = Add<UIBonusChestWatchAdPopup>(Obj("ChestAdPopupUI", canvas), "_popup", watchAdPopup);
			// The watch button starts the chest ad through BonusChest.OnAdClick, and close hides
			// the popup again.
			Button("WatchChestAdButton", watchAdPopup.transform, chestView.OnAdClick);
			Button("ChestAdCloseButton", watchAdPopup.transform, () => watchAd.Toggle(false));
			// Tapping the chest's ad icon opens the watch-ad popup.
			Add<Button>(adIcon).onClick.AddListener(() => watchAd.Toggle(true));

			// The screens UIMainMenuManager switches.
			GameObject startScreen = Obj("StartScreen", canvas);
			// Only the start screen begins active; every other screen and popup is created hidden
			// and reached through UIMainMenuManager.
			GameObject weaponScreen = Obj("WeaponScreen", canvas, default(Vector3), false);
			GameObject skillsScreen = Obj("SkillsScreen", canvas, default(Vector3), false);
			GameObject store = Obj("Store", canvas, default(Vector3), false);
			GameObject premium = Obj("Premium", canvas, default(Vector3), false);
			GameObject settings = Obj("Settings", canvas, default(Vector3), false);
			GameObject language = Obj("Language", canvas, default(Vector3), false);
			GameObject controls = Obj("Controls", canvas, default(Vector3), false);
			GameObject developers = Obj("Developers", canvas, default(Vector3), false);
			GameObject dailyQuestsPopup = Obj("DailyQuestsPopup", canvas, default(Vector3), false);
			GameObject achievementsPopup = Obj("AchievementsPopup", canvas, default(Vector3), false);
			GameObject bonusChestReward = Obj("BonusChestReward", canvas, default(Vector3), false);
			GameObject exit = Obj("Exit", canvas, default(Vector3), false);
			// Created before the start screen's buttons because they bind its methods; its screen
			// fields are filled only at the end of Create, after every builder has run.
			UIMainMenuManager manager = Add<UIMainMenuManager>(Obj("MainMenuManager"));

			// Start screen: the hero's name and switch buttons, the hero store, play, and the way to every screen.
			Transform start = startScreen.transform;
			UIStartScreen startView = Add<UIStartScreen>(startScreen, "_characterNameText", Text("HeroNameText", start));
			Button("PreviousHeroButton", start, startView.PreviousPlayerMesh);
			Button("NextHeroButton", start, startView.NextPlayerMesh);
			// The play button's object goes to HeroStore, which hands it to UIPlayerMeshStore
			// together with a locked play button.
			HeroStore(start, Button("PlayButton", start, () => levelLoader.LoadLevel("levelmap")).gameObject);
			Button skillsButton = Button("SkillsButton", start, manager.SkillsScreen);
			// An exclamation label on the skills button, handed to the manager as its skills
			// highlight.
			GameObject skillsHighlight = Text("SkillsButtonHighlight", skillsButton.transform, "!").gameObject;
			Button("WeaponsButton", start, manager.WeaponScreen);
			Button("StoreButton", start, manager.StoreScreen);
			Button("PremiumButton", start, manager.PremiumScreen);
			Button("SettingsButton", start, manager.SettingsScreen);
			Button("ExitScreenButton", start, manager.ExitScreen);
			Button dailyQuestsButton = Button("DailyQuestsButton", start, manager.DailyQuests);
			GameObject questsReadyIcon = Text("DailyQuestsReadyIcon", dailyQuestsButton.transform, "!").gameObject;
			// The ready icon starts hidden and the idle icon shown; UIDailyQuests later receives
			// both icons and the glow.
			questsReadyIcon.SetActive(false);
			GameObject questsIdleIcon = Obj("DailyQuestsIdleIcon", dailyQuestsButton.transform);
			Image questsGlow = Image("DailyQuestsButtonGlow", dailyQuestsButton.transform);
			Button achievementsButton = Button("AchievementsButton", start, manager.AchievementsPopup);
			// Starts non-interactable; the button goes to the manager and its glow to the
			// achievements UI.
			achievementsButton.interactable = false;
			Image achievementsGlow = Image("AchievementsButtonGlow", achievementsButton.transform);

			// The skills, weapon, store, quests and achievements builders wire their back buttons
			// to manager.StartScreen, while the chest reward popup closes through its own thanks
			// button.
			SkillsScreen(skillsScreen, manager);
			WeaponScreen(weaponScreen, manager, axeMeshes, swordMeshes, throwingMeshes);
			StoreScreen(store, manager);
			DailyQuests(canvas, dailyQuestsPopup, manager, dailyQuestsManager, questsReadyIcon, questsIdleIcon, questsGlow);
			Achievements(canvas, achievementsPopup, manager, achievementsGlow);
			ChestReward(canvas, bonusChestReward);

			L("ExitQuestion", exit.transform, "main_menu.exit.question");
			// Yes calls the manager's Exit; No returns to the start screen.
			Button("ExitYesButton", exit.transform, manager.Exit);
			Button("ExitNoButton", exit.transform, manager.StartScreen);

			// Set fills the manager's fields by name. The names are plain strings, so a wrong one
			// is not caught when compiling.
			Set(manager, "_startScreen", startScreen);
			Set(manager, "_weaponScreen", weaponScreen);
			Set(manager, "_skillsScreen", skillsScreen);
			Set(manager, "_store", store);
			Set(manager, "_premium", premium);
			Set(manager, "_settings", settings);
			Set(manager, "_language", language);
			Set(manager, "_controls", controls);
			Set(manager, "_developers", developers);
			Set(manager, "_dailyQuestsPopup", dailyQuestsPopup);
			Set(manager, "_achievementsPopup", achievementsPopup);
			Set(manager, "_bonusChestReward", bonusChestReward);
			Set(manager, "_exit", exit);
			Set(manager, "_3DWeaponsCamera", weapons3D);
			Set(manager, "_uiCamera", uiCamera);
			Set(manager, "_rtPlayerMeshCamera", heroCamera);
			Set(manager, "_chest", chest);
			Set(manager, "_achievementsButton", achievementsButton);
			Set(manager, "_skillsButtonHighlight", skillsHighlight);

			// Runs last, so the extras builder gets the canvas with its screens already made and
			// its components wake after every manager above.
			MainMenuExtras.Create(canvas);
		}

		/// <summary>
		/// Makes a child named name plus Sound under parent, such as ClickSound, with an
		/// AudioSource whose clip is named name.
		/// </summary>
		private static AudioSource Sound(Transform parent, string name)
		{
			return Add<AudioSource>(Obj(name + "Sound", parent), "clip", new AudioClip { name = name });
		}

		/// <summary>
		/// Builds WeaponsPerType inactive children named name plus index, such as AxeMesh0 and
		/// AxeMesh1, so entry i is weapon i of that type.
		/// </summary>
		private static GameObject[] Meshes(string name, Transform parent)
		{
			GameObject[] meshes = new GameObject[GameData.WeaponsPerType];
			for (int i = 0; i < GameData.WeaponsPerType; i++) meshes[i] = Obj(name + i, parent, default(Vector3), false);
			return meshes;
		}

		/// <summary>The hero prefabs PlayerMeshManager loads, unless a scene loaded earlier registered them.</summary>
		private static void HeroMeshes()
		{
			for (int i = 0; i < HeroCount; i++)
			{
				// A path that already loads is skipped, so building the menu again does not
				// register a second prefab for it.
				if (Resources.LoadAll<GameObject>("CharacterMeshes/" + i).Length > 0) continue;
				// The builder gives each prefab a Mesh child, an Animator and axe and sword
				// holders, all handed to PlayerMeshReferences.
				Resources.Register("CharacterMeshes/" + i, Prefab("CharacterMesh" + i, go =>
				{
					GameObject mesh = Obj("Mesh", go.transform);
					Add<PlayerMeshReferences>(go, "_animator", Add<Animator>(go), "_mesh", mesh,
						"_axeTransform", Obj("AxeHolder", go.transform).transform, "_swordTransform", Obj("SwordHolder", go.transform).transform);
				}));
			}
		}

		/// <summary>
		/// Creates the popup hidden, with one localized text child named name plus Text (such as
		/// PurchasePopupText), and returns it so callers can add buttons.
		/// </summary>
		private static GameObject Popup(Transform parent, string name, string questionKey)
		{
			GameObject popup = Obj(name, parent, default(Vector3), false);
			L(name + "Text", popup.transform, questionKey);
			return popup;
		}

		/// <summary>
		/// UIPlayerMeshStore's buy buttons and play buttons (Init always marks the hero purchased, so its buy
		/// buttons stay hidden), and the hero purchase popup that the buy button opens, whose confirm calls
		/// PlayerMeshStore.Buy.
		/// </summary>
		private static void HeroStore(Transform start, GameObject play)
		{
			// The price button's click is wired only further down, once the view it calls exists.
			GameObject priceButton = Button("HeroPriceButton", start).gameObject;
			Text("HeroPriceText", priceButton.transform);
			GameObject buy2Button = Button("HeroBuy2Button", start).gameObject;
			GameObject popup = Popup(start, "HeroPurchasePopup", "main_menu.hero_purchase.question");
			GameObject lockedPlay = Obj("LockedPlayButton", start, default(Vector3), false);
			UIPlayerMeshStore view = Add<UIPlayerMeshStore>(Obj("HeroStoreUI", start), "_buyPlayerMeshButton", priceButton,
				"_buy2PlayerMeshButton", buy2Button, "_purchasePlayerMeshPopup", popup, "_playButton", play,
				"_playButtonUnpurchasedPlayerMesh", lockedPlay);
			// Cost entry i belongs to hero i, so the list holds HeroCount entries: hero 1 costs 0
			// and is the selected index given here.
			PlayerMeshStore heroStore = Add<PlayerMeshStore>(Obj("PlayerMeshStore"), "_costs", new[] { 500, 0, 1000, 1500, 2000, 2500 },
				"_selectedPlayerMeshIndex", 1);
			// The view learns its store only here, after both components exist.
			Set(view, "playerMeshStore", heroStore);
			priceButton.GetComponent<Button>().onClick.AddListener(view.ShowPurchasePlayerMeshPopup);
			// Listeners run in the order they were added, so Buy runs before the popup hides.
			Button confirm = Button("ConfirmHeroButton", popup.transform, heroStore.Buy);
			confirm.onClick.AddListener(() => popup.SetActive(false));
			Button("CancelHeroButton", popup.transform, () => popup.SetActive(false));
		}

		/// <summary>One row a skill (Skills order): value, next gain, next cost, level icons, buy button, MAX, info.</summary>
		private static void SkillsScreen(GameObject screen, UIMainMenuManager manager)
		{
			// The Skills enum order sets the rows. The format and level arrays below are read by
			// the same index, so Skills may have at most six names.
			string[] names = Enum.GetNames(typeof(Skills));
			// Current-value and next-gain formats for each skill; for a value of 12, the fifth
			// skill shows 12% and the sixth shows x12.
			string[] currentFormats = { "{0}", "+{0}", "+{0}", "{0}", "{0}%", "x{0}" };
			string[] nextFormats = { "+{0}", "+{0}", "+{0}", "+{0}", "{0}%", "x{0}" };
			UISkillsScreen view = Add<UISkillsScreen>(screen, "_learnedSkillIcon", new Sprite { name = "LearnedSkill" },
				"_unlearnedSkillIcon", new Sprite { name = "UnlearnedSkill" });
			// Level icon count for each skill: the first has four, the rest five.
			int[] levels = { 4, 5, 5, 5, 5, 5 };
			for (int i = 0; i < names.Length; i++)
			{
				// Copied so each buy button's lambda passes its own row index to BuySkill rather
				// than the loop's final value.
				int index = i;
				string name = names[i] + "Skill";
				Transform row = Obj(name, screen.transform).transform;
				L(name + "Name", row, "skills.name." + i);
				GameObject wrap = Obj(name + "Wrap", row);
				GameObject[] icons = new GameObject[levels[i]];
				// Icons are numbered from 1, so a five-level skill gets Level1 to Level5.
				for (int k = 0; k < icons.Length; k++) icons[k] = Image(name + "Level" + (k + 1), wrap.transform).gameObject;
				UISkill skill = new UISkill();
				Set(skill, "_currentValue", Text(name + "Value", wrap.transform));
				Set(skill, "_nextValue", Text(name + "Next", wrap.transform));
				Set(skill, "_nextCost", Text(name + "Cost", wrap.transform));
				Set(skill, "_levelIcons", icons);
				Set(skill, "_buyButton", Button("BuySkillButton" + i, wrap.transform, () => view.BuySkill(index)));
				Text max = L(name + "Max", wrap.transform, "main_menu.skills.max");
				// The MAX label and the info text start hidden; UISkill holds both.
				max.gameObject.SetActive(false);
				Set(skill, "_maxText", max);
				Set(skill, "_currentValueFormat", currentFormats[i]);
				Set(skill, "_valueFormat", nextFormats[i]);
				Set(skill, "_defaultWrap", wrap);
				GameObject info = L(name + "Info", row, "skills.info." + i).gameObject;
				info.SetActive(false);
				Set(skill, "_infoText", info);
				// The view field is found by name: a skill named Abc goes to _abcUISkill, with the
				// first letter lowered, so renaming a Skills member means renaming that field too.
				Set(view, "_" + char.ToLowerInvariant(names[i][0]) + names[i].Substring(1) + "UISkill", skill);
			}
			Button("SkillsInfoButton", screen.transform, view.OnSkillsInfoButtonClick);
			Button("SkillsBackButton", screen.transform, manager.StartScreen);
		}

		/// <summary>
		/// Axe, sword and throwing tabs, one item button a weapon (child i of a tab is weapon i), the price,
		/// buy and equip buttons.
		/// </summary>
		private static void WeaponScreen(GameObject screen, UIMainMenuManager manager, GameObject[] axeMeshes, GameObject[] swordMeshes, GameObject[] throwingMeshes)
		{
			Transform t = screen.transform;
			// Added before the tabs because their item buttons bind its View methods.
			UIWeaponScreen view = Add<UIWeaponScreen>(screen);
			GameObject priceWrap = Obj("WeaponPriceWrap", t);
			// Only the axe tab starts active.
			GameObject axeTab = Obj("AxeTab", t);
			GameObject swordTab = Obj("SwordTab", t, default(Vector3), false);
			GameObject throwingTab = Obj("ThrowingTab", t, default(Vector3), false);
			// Each tab gets one item button for each weapon, calling the matching View method with
			// that weapon's index.
			Tab(axeTab, "Axe", view.ViewAxe);
			Tab(swordTab, "Sword", view.ViewSword);
			Tab(throwingTab, "Throwing", view.ViewThrowing);
			Add<UIWeaponScreen>(screen, "_equippedWeaponTextColor", Gold, "_defaultWeaponTextColor", White,
				"_axeMeshes", axeMeshes, "_swordMeshes", swordMeshes, "_throwingMeshes", throwingMeshes,
				"_priceText", Text("WeaponPriceText", priceWrap.transform),
				"_buyButton", Button("BuyWeaponButton", t, view.BuySelectedWeapon),
				"_equipButton", Button("EquipWeaponButton", t, view.EquipSelectedWeapon),
				"_axeTabContent", axeTab, "_swordTabContent", swordTab, "_throwingTabContent", throwingTab,
				"_axeTabButton", Button("AxeTabButton", t, view.OpenAxeTab),
				"_swordTabButton", Button("SwordTabButton", t, view.OpenSwordTab),
				"_throwingTabButton", Button("ThrowingTabButton", t, view.OpenThrowingTab),
				"_priceWrap", priceWrap);
			Button("WeaponsBackButton", t, manager.StartScreen);
		}

		/// <summary>
		/// Button i is named, for example, AxeItemButton0 with the label Axe 1; the label counts
		/// from one while the index passed stays zero-based.
		/// </summary>
		private static void Tab(GameObject tab, string type, Action<int> view)
		{
			for (int i = 0; i < GameData.WeaponsPerType; i++)
			{
				// Copied so each lambda keeps its own index.
				int index = i;
				Button item = Button(type + "ItemButton" + i, tab.transform, () => view(index));
				Text(type + "ItemLabel" + i, item.transform, type + " " + (i + 1));
			}
		}

		/// <summary>Coin packs bought with runes (through the purchase popup) and the coin/rune trades.</summary>
		private static void StoreScreen(GameObject screen, UIMainMenuManager manager)
		{
			Transform t = screen.transform;
			UIStore view = Add<UIStore>(screen);
			GameObject coins = Obj("StoreCoins", t);
			// Pack i costs prices[i] and gives amounts[i] coins, so pack 1 costs 5 and gives 600.
			// The price is stored as a float and the count as an int.
			int[] prices = { 1, 5, 10 };
			int[] amounts = { 100, 600, 1300 };
			UIStoreItem[] items = new UIStoreItem[prices.Length];
			for (int i = 0; i < prices.Length; i++)
			{
				int index = i;
				items[i] = new UIStoreItem();
				Text("CoinsPackAmount" + i, coins.transform, amounts[i].ToString());
				Set(items[i], "_priceText", Text("CoinsPackPrice" + i, coins.transform, prices[i].ToString()));
				Set(items[i], "_buyButton", Button("BuyCoinsPackButton" + i, coins.transform, () => view.BuyCoin(index)));
				Set(items[i], "_price", (float)prices[i]);
				Set(items[i], "_contentCount", amounts[i]);
			}
			Button("BuyRunesByCoinsButton", coins.transform, view.BuyRunesByCoins);
			Button("BuyRunesButton", coins.transform, view.BuyRunes);
			Button("BuyCoinsButton", coins.transform, view.BuyCoins);
			// The runes and energy contents start hidden and get empty item arrays, so only the
			// coins tab has pack rows.
			GameObject runes = Obj("StoreRunes", t, default(Vector3), false);
			GameObject energy = Obj("StoreEnergy", t, default(Vector3), false);
			// Tab buttons switch content through the view; Gold and White mark the active and
			// inactive tab.
			Button coinsTab = Button("StoreCoinsTabButton", t, view.CoinsContent);
			Button runesTab = Button("StoreRunesTabButton", t, view.RunesContent);
			Button energyTab = Button("StoreEnergyTabButton", t, view.EnergyContent);
			Text("StoreCoinsTabLabel", coinsTab.transform, "Coins");
			Text("StoreRunesTabLabel", runesTab.transform, "Runes");
			Text("StoreEnergyTabLabel", energyTab.transform, "Energy");
			Add<UIStore>(screen, "_coinsButton", coinsTab, "_runesButton", runesTab, "_energyButton", energyTab,
				"_runesContent", runes, "_energyContent", energy);
			Add<UIStore>(screen, "_activeTabButtonColor", Gold, "_inactiveTabButtonColor", White, "_coinsContent", coins,
				"_uiStoreCoins", items, "_uiStoreRunes", new UIStoreItem[0], "_uiStoreEnergies", new UIStoreItem[0],
				"_buyPremiumButton", Button("StoreBuyPremiumButton", t, manager.PremiumScreen));
			Button("StoreBackButton", t, manager.StartScreen);
		}

		/// <summary>
		/// Three quest rows in the popup; UIDailyQuests stays active beside it, so it hears the completion raised
		/// at start and lights the take button and the start screen icon.
		/// </summary>
		private static void DailyQuests(Transform canvas, GameObject popup, UIMainMenuManager manager, DailyQuestsManager quests,
			GameObject readyIcon, GameObject idleIcon, Image glow)
		{
			// Three quest rows, each with description and count texts and a hidden done label.
			UIDailyQuest[] rows = new UIDailyQuest[3];
			for (int i = 0; i < rows.Length; i++)
			{
				rows[i] = new UIDailyQuest();
				Set(rows[i], "_descriptionText", Text("DailyQuest" + i + "Text", popup.transform));
				Set(rows[i], "_countText", Text("DailyQuest" + i + "Count", popup.transform));
				Text done = L("DailyQuest" + i + "Done", popup.transform, "main_menu.daily_quests.done");
				done.gameObject.SetActive(false);
				Set(rows[i], "_done", done.gameObject);
			}
			Button take = Button("TakeQuestsRewardButton", popup.transform, quests.Reward);
			// Starts non-interactable; once clickable, it claims the reward through
			// DailyQuestsManager.Reward.
			take.interactable = false;
			Button("DailyQuestsBackButton", popup.transform, manager.StartScreen);
			// The two done colors differ only in alpha, 1 and 0.4.
			Add<UIDailyQuests>(Obj("DailyQuestsUI", canvas), "_dailyQuestIconAnimated", readyIcon, "_dailyQuestIconIdle", idleIcon,
				"_activeButtonImage", glow, "_takeButton", take, "_uiDailyQuests", rows,
				"_doneActiveColor", new Color(1f, 1f, 1f, 1f), "_doneInactiveColor", new Color(1f, 1f, 1f, 0.4f));
		}

		/// <summary>One row an achievement (AchievementsType order): name, progress, reward runes, take button.</summary>
		private static void Achievements(Transform canvas, GameObject popup, UIMainMenuManager manager, Image glow)
		{
			// One row for each AchievementsType name, with the localization key built from the
			// index, such as achievements.0 for the first.
			string[] names = Enum.GetNames(typeof(AchievementsType));
			UIAchievement[] rows = new UIAchievement[names.Length];
			for (int i = 0; i < names.Length; i++)
			{
				Transform row = Obj(names[i], popup.transform).transform;
				L(names[i] + "Name", row, "achievements." + i);
				rows[i] = new UIAchievement();
				// The count text sits in a Progress child of the row; the take button gets no
				// listener here, only a reference.
				Set(rows[i], "_countText", Text(names[i] + "Count", Obj(names[i] + "Progress", row).transform));
				Set(rows[i], "_rewardCountText", Text(names[i] + "Reward", row));
				Set(rows[i], "_takeRewardButton", Button("Take" + names[i] + "Button", row));
			}
			Button("AchievementsBackButton", popup.transform, manager.StartScreen);
			Add<UIAchievementsManager>(Obj("AchievementsUI", canvas), "_achievements", rows, "_activeButtonImage", glow);
		}

		/// <summary>The chest reward popup (UIMainMenuManager's _bonusChestReward) with the seven-day view.</summary>
		private static void ChestReward(Transform canvas, GameObject popup)
		{
			Transform t = popup.transform;
			L("ChestRewardTitle", t, "main_menu.bonus_chest.reward");
			Text coins = Text("ChestRewardCoinsText", t);
			Text runes = Text("ChestRewardRunesText", t);
			UIBonusChestRewardPopup view = Add<UIBonusChestRewardPopup>(Obj("BonusChestRewardUI", canvas), "_popup", popup,
				"_coinsText", coins, "_runesText", runes);
			// The thanks button closes the reward through the view's Toggle, and its transform is
			// stored in the view as well.
			Set(view, "_thanksButtonTransform", Button("ChestRewardThanksButton", t, () => view.Toggle(false)).transform);
			// Four image sets of seven days each, named for example DayGold1 to DayGold7;
			// images[k] follows the order of kinds, which the field pairs below rely on.
			string[] kinds = { "DayGold", "DayGoldBorder", "DayRune", "DayRuneBorder" };
			Image[][] images = new Image[kinds.Length][];
			for (int k = 0; k < kinds.Length; k++)
			{
				images[k] = new Image[7];
				for (int d = 0; d < 7; d++) images[k][d] = Image(kinds[k] + (d + 1), t);
			}
			// DayRewardChangeView sits on the popup itself, so it runs only while the popup is
			// active.
			Add<DayRewardChangeView>(popup, "imagesGold", images[0], "imagesGoldBorder", images[1], "imagesRune", images[2],
				"imagesRuneBorder", images[3]);
		}
	}
}
