// The "Game" scene, loaded additively by the Loader: the managers, the main stage with its monster,
// pools and props, the rooms (battle, wardrobe), the camera and the UI, wired as the game expects.
using System;
using System.Linq;
using GalvoLor;
using GameDataEditor;
using TouchScript;
using TouchScript.Gestures;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Root of the templates; kept inactive so the objects built under it never wake, and later
		/// steps look them up by name with prefabs.Find.
		/// </summary>
		static Transform prefabs;

		public static void BuildGame()
		{
			prefabs = New("Prefabs", null).transform;
			prefabs.gameObject.SetActive(false);
			DebugConsole();

			// GDEReflectionHelper must be awake before DataManager and MinionDataManager read it.
			GameObject managers = New("Managers", null, typeof(GDEReflectionHelper), typeof(DataManager), typeof(AudioManager), typeof(AudioManagerUIHelper),
				typeof(StatsManager), typeof(AchievementManager), typeof(LeaderboardManager), typeof(TutorialManager), typeof(SpriteSorter), typeof(MinionSpawnManager),
				typeof(PrizeManager), typeof(UnityStoreKit), typeof(StoreManager), typeof(BattleController), typeof(GPGHandler), typeof(MonoRunner));
			New("EventSystem", null, typeof(EventSystem));
			New("TouchManager", null, typeof(TouchManager));
			// The sorter's depth range is -1 to 1 around the z 0 plane the stage is built on.
			SpriteSorter sorter = managers.GetComponent<SpriteSorter>();
			sorter.minZ = -1; sorter.maxZ = 1;
			// A single spawn bin: a flat segment at y -2.5 from x -2 to 2, with capacity 60.
			managers.GetComponent<MinionSpawnManager>().spawnBins = new[] { new MinionSpawnManager.SpawnBin { spawnRange = Span(-2, -2.5f, 2, -2.5f), capacity = 60 } };
			PrizeManager prizes = managers.GetComponent<PrizeManager>();
			prizes.allowRareDrops = true;
			// Six entries: the first four are not rare, the last two are, each with its own rarity
			// number.
			prizes.prizes = new[] { Prize("CoinPrize", false, 100), Prize("AutoTapTimedPrize", false, 60), Prize("MultiTapTimedPrize", false, 60),
				Prize("TapBonusTimedPrize", false, 60), Prize("GemPrize", true, 30), Prize("CoinTapTimedPrize", true, 30) };
			// Each tuple makes one consumable product; 550 gives the name "550 GEMS", the id
			// "gems_550" and the cost 4.99.
			foreach ((int gems, float cost) in new[] { (100, 0.99f), (550, 4.99f), (1200, 9.99f) })
				managers.GetComponent<UnityStoreKit>().products.Add(new Product { productType = ProductType.Consumable, productName = gems + " GEMS", productAmount = gems, productId = "gems_" + gems, productCost = cost });

			// Pools and Monster build templates that the main stage, Battle and Wardrobe later
			// find under prefabs, so they must run first.
			Pools();
			Monster();
			GameObject main = New("Main", null, typeof(MainStageManager), typeof(MonsterGenerator), typeof(DropController));
			MainStageManager stage = main.GetComponent<MainStageManager>();
			stage.dropCooldownMin = 2; stage.dropCooldownMax = 5;
			main.GetComponent<MonsterGenerator>().monsterPrefab = prefabs.Find("Monster").gameObject;
			DropController drops = main.GetComponent<DropController>();
			// Each Span is a horizontal segment at z 0; the coin range, for instance, runs from x
			// -0.5 to 0.5 at y 0.
			drops.foodSpawnRange = Span(-1, 4, 1, 4); drops.capsuleSpawnRange = Span(-2, 4, 2, 4); drops.coinSpawnRange = Span(-0.5f, 0, 0.5f, 0); drops.gemSpawnRange = Span(-2, 4, 2, 4);
			drops.coinDropForce = new Vector2(2, 4); drops.foodDropForce = new Vector3(0, -2, 0);
			Props();
			Ground();

			GameObject camera = New("Main Camera", null, typeof(Camera), typeof(RoomCameraController), typeof(FlickGesture));
			// The tag is what lets Camera.main find this camera.
			camera.tag = "MainCamera";
			// At z -10 the camera sits in front of the z 0 plane where stage, drops and ground are
			// built.
			camera.transform.position = new Vector3(0, 0, -10);
			// the counters the drops fly to, on the stage's plane
			RoomCameraController room = camera.GetComponent<RoomCameraController>();
			room.coinTarget = New("CoinTarget", null).transform;
			room.coinTarget.position = new Vector3(-2, 4.5f, 0);
			room.gemTarget = New("GemTarget", null).transform;
			room.gemTarget.position = new Vector3(2, 4.5f, 0);
			// TiltHolder is the camera's child and carries the ObjectShake.
			room.tiltHolder = New("TiltHolder", camera.transform, typeof(ObjectShake)).transform;
			room.cursor = New("Cursor", null, typeof(PickupCursor)).GetComponent<PickupCursor>();
			GameObject window = New("Window", null, typeof(WindowBGController));
			window.GetComponent<WindowBGController>().resourceName = "WindowBG";
			window.GetComponent<WindowBGController>().speedlinePalette = Enumerable.Repeat(Color.white, 5).ToArray();
			SpeedlineController speedlines = New("Speedlines", window.transform, typeof(SpeedlineController)).GetComponent<SpeedlineController>();
			// Three speedline layers, Layer0 to Layer2, each a MeshRenderer child of the speedline
			// object.
			speedlines.layers = Enumerable.Range(0, 3).Select(i => New("Layer" + i, speedlines.transform, typeof(MeshRenderer)).GetComponent<Renderer>()).ToArray();
			GameObject rare = New("RareEffects", null, typeof(RareEffectsManager));
			// the room's floor: two materials; a rare set's effect adds its scrolling third one
			GameObject floor = New("Floor", null, typeof(MeshRenderer), typeof(MoveTileAnimation));
			floor.GetComponent<MeshRenderer>().sharedMaterials = new[] { new Material { name = "Floor0" }, new Material { name = "Floor1" } };
			// Each rare set gets its own effect object, all pointing at the same floor, and its
			// own Shade sprite object.
			foreach (string set in new[] { "Cosplay", "King", "Viking" })
			{
				RareEffectsBase fx = New(set, rare.transform, typeof(RareEffectsBase)).GetComponent<RareEffectsBase>();
				fx.nameID = set;
				fx.tileGO = floor;
				fx.shade = New("Shade", fx.transform, typeof(SpriteRenderer));
			}
			New("TVTransition", null, typeof(TVTransition));
			Chest();
			// Battle and Wardrobe must exist before GameManager's lookups below, as
			// GameObject.Find sees only active objects already in the scene.
			Battle();
			Wardrobe();
			Ui();

			// GameManager is added last so the rooms it is pointed at have been built.
			GameManager game = managers.AddComponent<GameManager>();
			game.mainGO = main;
			game.battleGO = GameObject.Find("Battle");
			game.wardrobeGO = GameObject.Find("Wardrobe");
			game.capsuleGO = New("Capsule", null);
			game.characterGO = New("Character", null);
			// FindObjectsOfTypeAll also returns inactive objects, so the templates under the
			// inactive prefab root are wired as well.
			foreach (MonoBehaviour mb in Resources.FindObjectsOfTypeAll<MonoBehaviour>()) Wire(mb);
			// Any renderer still without a sprite gets an empty one named after its object.
			foreach (SpriteRenderer r in Resources.FindObjectsOfTypeAll<SpriteRenderer>()) r.sprite = r.sprite ?? new Sprite { name = r.name };
		}

		static Range Span(float x1, float y1, float x2, float y2) { return new Range { min = new Vector3(x1, y1, 0), max = new Vector3(x2, y2, 0) }; }
		static PrizeItem Prize(string type, bool rare, int rarity) { return new PrizeItem { typeName = type, isRare = rare, rarity = rarity }; }
		/// <summary>
		/// Templates all go under the inactive prefab root.
		/// </summary>
		static GameObject Prefab(string name, params Type[] types) { return New(name, prefabs, types); }

		/// <summary>The pools: one group per food type, boss food, drops, particles and minions.</summary>
		static void Pools()
		{
			GameObject pools = New("Pools", null, typeof(NPoolManager), typeof(PoolManagerFrontend), typeof(PoolPropsManager));
			int drops = LayerMask.NameToLayer("drops");
			// Every pooled item shares a sprite renderer, a 2D body and a box collider.
			Type[] body = { typeof(SpriteRenderer), typeof(Rigidbody2D), typeof(BoxCollider2D) };
			// Each prefab in a group gets the group's allocation count.
			PoolObjectGroup Group(string name, int count, params GameObject[] items) { return new PoolObjectGroup { name = name, poolObjects = items.Select(p => new PoolObject { prefab = p, allocateCount = count }).ToArray() }; }
			GameObject Item(string name, int layer, params Type[] types) { GameObject go = Prefab(name, body.Concat(types).ToArray()); go.layer = layer; return go; }
			// One group per FoodType name, five of each, on layer 10.
			var groups = Enum.GetNames(typeof(FoodType)).Select(f => Group(f, 5, Item(f, 10))).ToList();
			groups.Add(Group("Food", 20, Item("FoodItem", 10)));
			// Boss food goes on layer 20.
			groups.Add(Group("BossFood", 3, Item("BossFoodItem", 20, typeof(DisableGameObject))));
			// Coins, gems and capsules go on the "drops" layer, the one layer Ground's mask takes,
			// so these stop on the ground and food does not.
			groups.Add(Group("Coin", 40, Item("CoinItem", drops, typeof(DropChecker), typeof(CoinPickup))));
			groups.Add(Group("Gem", 20, Item("GemItem", drops, typeof(DropChecker), typeof(GemPickup))));
			groups.Add(Group("Capsule", 3, Item("CapsuleItem", drops, typeof(DisableGameObject), typeof(DropChecker), typeof(CapsulePrize))));
			foreach (string fx in new[] { "DonutParticle", "CapsuleParticle", "smoke" })
				groups.Add(Group(fx, 5, Prefab(fx, typeof(ParticleSystem))));
			// This group's name differs from its prefab's, SmokeParticleItem.
			groups.Add(Group("SmokeParticle", 5, Prefab("SmokeParticleItem", typeof(ParticleSystem), typeof(SortingLayer))));
			GameObject minion = Prefab("Normal", typeof(AIMinionAnimation));
			// The plain minion's sprite is a child carrying GetParentY.
			New("Sprite", minion.transform, typeof(SpriteRenderer), typeof(GetParentY));
			// Every NMinionType name but the first gets a costume template with a MinionHolder
			// child.
			GameObject[] costumes = Enum.GetNames(typeof(NMinionType)).Skip(1).Select(n => {
				GameObject costume = Prefab(n, typeof(MinionCostume), typeof(Animation));
				costume.GetComponent<MinionCostume>().minionHolder = New("MinionHolder", costume.transform);
				return costume;
			}).ToArray();
			// The Minions group lists the plain "Normal" template first, then the costumes, 20 of
			// each.
			groups.Add(Group("Minions", 20, new[] { minion }.Concat(costumes).ToArray()));
			pools.GetComponent<PoolManagerFrontend>().poolObjectGroups = groups.ToArray();
			// The same costume templates also serve as the PoolPropsManager's props.
			pools.GetComponent<PoolPropsManager>().props = costumes;
		}

		/// <summary>The monster prefab: body parts, animator, mouth.</summary>
		static void Monster()
		{
			GameObject monster = Prefab("Monster", typeof(Animator), typeof(AnimationController), typeof(MonsterManager), typeof(PController));
			MonsterManager mm = monster.GetComponent<MonsterManager>();
			mm.resourceName = "Monster";
			// Every public Transform field of MonsterManager gets a child named after the field
			// and is set to it; a field whose name ends in "Sprite" also gets a SpriteRenderer,
			// while one such as eyes does not. The lines below rely on eyes, shadow and mouth
			// being filled this way.
			foreach (var field in typeof(MonsterManager).GetFields().Where(f => f.FieldType == typeof(Transform)))
				field.SetValue(mm, New(field.Name, monster.transform, field.Name.EndsWith("Sprite") ? new[] { typeof(SpriteRenderer) } : new Type[0]).transform);
			New("Left", mm.eyes, typeof(SpriteRenderer));
			New("Right", mm.eyes, typeof(SpriteRenderer));
			New("Shadow", mm.shadow, typeof(SpriteRenderer));
			// The mouth carries a box collider and MouthController.
			New("Mouth", mm.mouth, typeof(BoxCollider2D), typeof(MouthController));
		}

		/// <summary>The props around the stage: lights, effect slots, boss icons.</summary>
		static void Props()
		{
			PropsManager props = New("Props", null, typeof(PropsManager)).GetComponent<PropsManager>();
			props.parentGO = New("Machine", props.transform, typeof(Animator));
			// Three lights, Light0 to Light2.
			props.lightsGO = Enumerable.Range(0, 3).Select(i => New("Light" + i, props.transform, typeof(SpriteRenderer))).ToArray();
			// One effect slot per FXType name, each with a Particle child.
			props.effectsGO = Enum.GetNames(typeof(FXType)).Select(n => {
				GameObject fx = New(n, props.transform);
				New("Particle", fx.transform, typeof(ParticleSystem));
				return fx;
			}).ToArray();
			// One boss icon per FoodType name, in the enum's order like the food pools.
			props.bossIcon = Enum.GetNames(typeof(FoodType)).Select(n => new Sprite { name = n }).ToArray();
		}

		/// <summary>The floor the pickup cursor's ray meets, and the ground the drops land on.</summary>
		static void Ground()
		{
			// The floor sits on the "floor" layer, 12 by 12 around the origin.
			GameObject floor = New("Floor", null, typeof(BoxCollider2D));
			floor.layer = LayerMask.NameToLayer("floor");
			floor.GetComponent<BoxCollider2D>().size = new Vector2(12, 12);
			// The ground box is 12 wide and 1 high, centred at y -4.5, so its top, where Ground
			// stops drops, is at y -4.
			GameObject ground = New("Ground", null, typeof(BoxCollider2D), typeof(Ground));
			ground.transform.position = new Vector3(0, -4.5f, 0);
			ground.GetComponent<BoxCollider2D>().size = new Vector2(12, 1);
			// Bit n of the mask selects layer n: if "drops" were layer 8 the mask would be 256.
			ground.GetComponent<Ground>().layerMask = 1 << LayerMask.NameToLayer("drops");
		}

		/// <summary>The treasure chest of bonus mode.</summary>
		static void Chest()
		{
			GameObject chest = New("Chest", null, typeof(BonusModeController), typeof(BonusPrizeManager));
			BonusPrizeManager prize = chest.GetComponent<BonusPrizeManager>();
			// Four tiers with touching ranges: 1 to 3, 3 to 5, 5 to 8 and 8 to 10.
			prize.tier1A = new BonusPrizeManager.PrizeTier { min = 1, max = 3 }; prize.tier1B = new BonusPrizeManager.PrizeTier { min = 3, max = 5 };
			prize.tier2A = new BonusPrizeManager.PrizeTier { min = 5, max = 8 }; prize.tier2B = new BonusPrizeManager.PrizeTier { min = 8, max = 10 };
			// The two tier weights, 80 and 20, add up to 100.
			prize.tier1Weight = 80; prize.tier2Weight = 20;
			// A successful bonus round calls GetPrize.
			chest.GetComponent<BonusModeController>().onSuccess.AddListener(prize.GetPrize);
			New("ChestBody", chest.transform, typeof(Animator), typeof(ObjectShake));
			// The animator is taken from the ChestBody child just built.
			chest.GetComponent<BonusModeController>().chestAnimator = chest.transform.Find("ChestBody").GetComponent<Animator>();
		}

		/// <summary>The battle room: stage, slots for both monsters, VS panel.</summary>
		static void Battle()
		{
			GameObject battle = New("Battle", null, typeof(BattleManager), typeof(MonsterGenerator), typeof(BattleStageController), typeof(BattlePanelController));
			BattleManager manager = battle.GetComponent<BattleManager>();
			// The battle generates its monsters from the same Monster template as the main stage.
			battle.GetComponent<MonsterGenerator>().monsterPrefab = prefabs.Find("Monster").gameObject;
			manager.leftMonsterSlot = New("LeftSlot", battle.transform).transform;
			manager.rightMonsterSlot = New("RightSlot", battle.transform).transform;
			// Each slot gets a Stand child.
			New("Stand", manager.leftMonsterSlot);
			New("Stand", manager.rightMonsterSlot);
			manager.normalTimeColor = Color.white; manager.warningTimeColor = Color.red;
			Slider slider = New("Slider", battle.transform, typeof(Slider)).GetComponent<Slider>();
			// The bounds read tapsToWin as it stands at build time and are symmetric around zero:
			// 10 would give -10 to 10.
			slider.minValue = -manager.tapsToWin; slider.maxValue = manager.tapsToWin;
			battle.GetComponent<BattlePanelController>().slider = slider;
			GameObject matchup = New("Matchup", battle.transform, typeof(CanvasGroup), typeof(MatchupUIController));
			foreach (string name in new[] { "SpeedlinesTop", "SpeedlinesBottom" })
			{
				SpeedlineUIController lines = New(name, matchup.transform, typeof(SpeedlineUIController)).GetComponent<SpeedlineUIController>();
				// Each of the two speedline bars gets two lines moving between -500 and 500.
				lines.speedlines = Enumerable.Range(0, 2).Select(i => new SpeedlineInfo { speedline = New("Line" + i, lines.transform).GetComponent<RectTransform>(), minPosition = -500, maxPosition = 500 }).ToArray();
			}
		}

		/// <summary>The wardrobe room and its carousel.</summary>
		static void Wardrobe()
		{
			GameObject ui = New("WardrobeUI", null, typeof(CanvasGroup), typeof(UIWardrobeController));
			UIWardrobeController controller = ui.GetComponent<UIWardrobeController>();
			controller.container = New("Container", ui.transform);
			GameObject wardrobe = New("Wardrobe", controller.container.transform, typeof(WardrobeController), typeof(UIWardrobeView), typeof(ScrollRect));
			// One Carousel object is both the ScrollRect's content and the view's panel.
			wardrobe.GetComponent<ScrollRect>().content = wardrobe.GetComponent<UIWardrobeView>().panel = (RectTransform)New("Carousel", wardrobe.transform).transform;
			// Four buttons in this order: head, body, feet, reset.
			wardrobe.GetComponent<WardrobeController>().btnWardrobe = new[] { "BtnHead", "BtnBody", "BtnFeet", "Reset" }.Select(n => New(n, wardrobe.transform, typeof(Image), typeof(Animator))).ToArray();
			wardrobe.GetComponent<UIWardrobeView>().prefab = Prefab("WardrobeItem", typeof(Image));
			wardrobe.GetComponent<UIWardrobeView>().contentCount = 14; // accessories per slot (Top, Body, Feet) in gde_data.json
			MonsterManager monster = prefabs.Find("Monster").GetComponent<MonsterManager>();
			// Monster gave these slots no renderer, since their field names don't end in "Sprite",
			// so the wardrobe's renderers are added here on the template.
			foreach (Transform slot in new[] { monster.topSlot, monster.bodySlot, monster.leftFootSlot, monster.rightFootSlot }) slot.gameObject.AddComponent<SpriteRenderer>();
			// The camera sits at WardrobeCameras/Rig/MainCamera under the wardrobe UI.
			controller.mainCamera = New("MainCamera", New("Rig", New("WardrobeCameras", ui.transform).transform).transform, typeof(Camera)).GetComponent<Camera>();
		}

		/// <summary>The UI: main menu, upgrades, tutorial, menu panels, popups, daily reward, intro.</summary>
		static void Ui()
		{
			Transform canvas = New("Canvas", null, typeof(Canvas)).transform;
			New("MainMenu", canvas, typeof(UIMainMenuController), typeof(UIMainMenuView), typeof(BossPanelController), typeof(StatIncrementor), typeof(PrizeManagerView));
			UIMainMenuView view = canvas.Find("MainMenu").GetComponent<UIMainMenuView>();
			view.btnFightBossOn = New("btnFightBossOn", view.transform, typeof(CanvasGroup));
			// Each pair is ordered off, then on.
			view.megaBite = new[] { new Sprite { name = "MegaBiteOff" }, new Sprite { name = "MegaBiteOn" } };
			view.gigaBite = new[] { new Sprite { name = "GigaBiteOff" }, new Sprite { name = "GigaBiteOn" } };
			// The object's name doubles as the UIMainMenuView field it fills by reflection, so
			// each name must stay a public field of that type; each animation holds Default, Enter
			// and Exit clips.
			foreach (string a in new[] { "timerAnimation", "fightBossAnimation" })
			{
				Animation animation = New(a, view.transform, typeof(Animation)).GetComponent<Animation>();
				foreach (string clip in new[] { "Default", "Enter", "Exit" }) animation.AddClip(new AnimationClip { name = clip }, clip);
				typeof(UIMainMenuView).GetField(a).SetValue(view, animation);
			}
			PrizeManagerView prizeView = view.GetComponent<PrizeManagerView>();
			prizeView.textGroup = New("PrizeText", view.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			// The prize text starts at alpha 0, so the show command skips statusText until the
			// group becomes visible.
			prizeView.textGroup.alpha = 0;
			prizeView.statusText = New("statusText", prizeView.textGroup.transform, typeof(Text)).GetComponent<Text>();
			UIUpgradeController upgrade = New("Upgrade", canvas, typeof(UIUpgradeController)).GetComponent<UIUpgradeController>();
			upgrade.upgradeContent = New("Content", upgrade.transform).transform;
			// Ten upgrade rows, indices 0 to 9.
			for (int i = 0; i < 10; i++)
			{
				UIUpgradeView row = New("Row" + i, upgrade.upgradeContent, typeof(UIUpgradeView)).GetComponent<UIUpgradeView>();
				row.index = i;
				// the buttons hold their price and HPS texts, which hide with them
				row.imgBtnLevelUp = New("imgBtnLevelUp", row.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
				// Clicking either button on a row runs that row's own handler.
				row.imgBtnLevelUp.GetComponent<Button>().onClick.AddListener(row.OnClickLevelUp);
				row.txtBtnLevelUpPrice = New("txtBtnLevelUpPrice", row.imgBtnLevelUp.transform, typeof(Text)).GetComponent<Text>();
				row.txtBtnLevelUpHPS = New("txtBtnLevelUpHPS", row.imgBtnLevelUp.transform, typeof(Text)).GetComponent<Text>();
				row.imgBtnUpgrade = New("imgBtnUpgrade", row.transform, typeof(Image), typeof(Button)).GetComponent<Image>();
				row.imgBtnUpgrade.GetComponent<Button>().onClick.AddListener(row.OnClickUpgrade);
				row.txtBtnUpgradePrice = New("txtBtnUpgradePrice", row.imgBtnUpgrade.transform, typeof(Text)).GetComponent<Text>();
				row.txtBtnUpgradeHPS = New("txtBtnUpgradeHPS", row.imgBtnUpgrade.transform, typeof(Text)).GetComponent<Text>();
			}
			// Unlike the costumes, the icons include the first NMinionType name.
			upgrade.minionIcon = Enum.GetNames(typeof(NMinionType)).Select(n => new Sprite { name = n }).ToArray();
			TutorialView tutorial = New("Tutorial", canvas, typeof(CanvasGroup), typeof(TutorialView)).GetComponent<TutorialView>();
			tutorial.textGroup = New("textGroup", tutorial.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			tutorial.statusText = New("statusText", tutorial.textGroup.transform, typeof(Text)).GetComponent<Text>();
			// Hand icons for TutorialState values 1 to 9, each named after its state, with a
			// matching nine-slot position array.
			tutorial.iconHandRect = Enumerable.Range(1, 9).Select(i => New(((TutorialState)i).ToString(), tutorial.transform).GetComponent<RectTransform>()).ToArray();
			tutorial.position = new Vector3[9];
			// one menu panel holds the battle room's menu, the daily reward, the popups and the room intro
			GameObject menu = Panels(canvas, "Menu", new[] { "Menu", "Settings", "Store", "MPGooglePlay", "Loader", "MPResult", "DailyReward", "MPPopUp", "MPIntro" },
				typeof(UIDailyRewardController), typeof(UIPopUpController), typeof(UIIntroController));
			// This path lookup runs before the panels move into menuContainer; afterwards
			// "Menu/MPResult" would no longer resolve.
			New("Result", canvas.Find("Menu/MPResult"), typeof(UIResultView));
			UIDailyRewardController daily = menu.GetComponent<UIDailyRewardController>();
			// the menu's Google Play sign-in and sign-out buttons, labelled so the screen shows which one is up
			UIMenuPanelController menuPanels = menu.GetComponent<UIMenuPanelController>();
			menuPanels.GPGSignIn = New("GPGSignIn", menu.transform, typeof(Image));
			menuPanels.GPGSignOut = New("GPGSignOut", menu.transform, typeof(Image));
			New("Label", menuPanels.GPGSignIn.transform, typeof(Text)).GetComponent<Text>().text = "SIGN IN";
			New("Label", menuPanels.GPGSignOut.transform, typeof(Text)).GetComponent<Text>().text = "SIGN OUT";
			// Like the MPPopUp and MPIntro lookups below, this finds the panel as a direct child
			// of the menu, which holds only until the move into menuContainer.
			UIDailyRewardView days = New("Days", daily.transform.Find("DailyReward"), typeof(UIDailyRewardView)).GetComponent<UIDailyRewardView>();
			// One day object per day, Day1 up to GameManager.MAXDAYS.
			days.rewardItemGO = Enumerable.Range(1, GameManager.MAXDAYS).Select(i => New("Day" + i, days.transform)).ToArray();
			UIRewardView reward = New("RareReward", canvas, typeof(UIRewardView)).GetComponent<UIRewardView>();
			// Three circles, Circle0 to Circle2.
			reward.circleGO = Enumerable.Range(0, 3).Select(i => New("Circle" + i, reward.transform)).ToArray();
			reward.shadeGO = New("Shade", reward.transform, typeof(Image));
			UIPopUpController popup = menu.GetComponent<UIPopUpController>();
			UIPopUpView popupView = New("PopUp", popup.transform.Find("MPPopUp"), typeof(UIPopUpView)).GetComponent<UIPopUpView>();
			// Each button name is also a UIPopUpView field, filled by reflection with an object
			// carrying Image and Animator.
			foreach (string b in new[] { "btnCenter", "btnLeft", "btnRight" }) typeof(UIPopUpView).GetField(b).SetValue(popupView, New(b, popupView.transform, typeof(Image), typeof(Animator)));
			popupView.normalColor = Color.white; popupView.warningColor = Color.red;
			UIIntroController intro = menu.GetComponent<UIIntroController>();
			UIInroView introView = New("Intro", intro.transform.Find("MPIntro"), typeof(UIInroView)).GetComponent<UIInroView>();
			introView.title = new[] { "CAPSULES", "CHARACTER", "WARDROBE", "MAIN", "BATTLE" };
			// Each content line is its title plus " ROOM", such as "CAPSULES ROOM".
			introView.content = introView.title.Select(t => t + " ROOM").ToArray();
			// the panels sit in the menu's container, which the upgrade panel's room buttons show again; the settings' volume sliders (full volume)
			menuPanels.menuContainer = New("menuContainer", menu.transform).GetComponent<RectTransform>();
			// Passing false keeps each panel's local position, rotation and scale rather than its
			// world ones.
			foreach (PanelInfo p in menuPanels.panels) p.gameObject.transform.SetParent(menuPanels.menuContainer, false);
			// The first six panels, Menu through MPResult, get a Title text showing their name;
			// with only Menu active, show lists just its title until another panel opens.
			foreach (PanelInfo p in menuPanels.panels.Take(6)) New("Title", p.gameObject.transform, typeof(Text)).GetComponent<Text>().text = p.gameObject.name;
			upgrade.menuContainer = menuPanels.menuContainer.gameObject;
			// Settings is now found under menuContainer, after the move.
			menuPanels.bgmSlider = New("BGMSlider", menuPanels.menuContainer.Find("Settings"), typeof(Image), typeof(Slider)).GetComponent<Slider>();
			menuPanels.sfxSlider = New("SFXSlider", menuPanels.menuContainer.Find("Settings"), typeof(Image), typeof(Slider)).GetComponent<Slider>();
			menuPanels.bgmSlider.value = menuPanels.sfxSlider.value = 1;
			foreach (string b in new[] { "Center", "Left", "Right" }) // the popup's button labels on their buttons
				typeof(UIPopUpView).GetField("txt" + b + "Button").SetValue(popupView, New("txt" + b + "Button", ((GameObject)typeof(UIPopUpView).GetField("btn" + b).GetValue(popupView)).transform, typeof(Text)).GetComponent<Text>());
			Photo(canvas);
		}

		/// <summary>The photo: Screenshot with its camera, a blank frame, and the panel with its Share and Close buttons.</summary>
		static void Photo(Transform canvas)
		{
			Screenshot shot = New("Photo", canvas, typeof(Screenshot)).GetComponent<Screenshot>();
			// The crop is 20 pixels smaller than the capture in each direction.
			shot.resWidth = 255; shot.resHeight = 330;
			shot.cropSize = new Rect(0, 0, 235, 310);
			// The frame texture matches the capture size.
			shot.frame = new Texture2D(shot.resWidth, shot.resHeight) { name = "frame" };
			shot.cam = New("PhotoCamera", shot.transform, typeof(Camera)).GetComponent<Camera>();
			// The photo's camera and its panel both start inactive.
			shot.cam.gameObject.SetActive(false);
			shot.group = New("PhotoPanel", shot.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			shot.buttonCanvasGroup = New("Buttons", shot.group.transform, typeof(CanvasGroup)).GetComponent<CanvasGroup>();
			foreach (string b in new[] { "Share", "Close" })
			{
				Button button = New(b, shot.buttonCanvasGroup.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
				New("Text", button.transform, typeof(Text)).GetComponent<Text>().text = b.ToUpper();
				// Casting the first method group to UnityAction gives the conditional operator a
				// type; Share binds to shot.Share and Close to ClosePanel.
				button.onClick.AddListener(b == "Share" ? new UnityEngine.Events.UnityAction(shot.Share) : shot.ClosePanel);
			}
			shot.group.gameObject.SetActive(false);
		}

		/// <summary>The debug console, first so it hears the scene's log: DebugEx collects the lines, DebugUIController shows them in its panel and takes commands.</summary>
		static void DebugConsole()
		{
			New("DebugEx", null, typeof(DebugEx));
			DebugUIController console = New("DebugUI", null, typeof(Canvas), typeof(CanvasScaler), typeof(DebugUIController)).GetComponent<DebugUIController>();
			console.panel = New("Panel", console.transform);
			// The console text sits at DebugUI/Panel/Scroll/Content.
			console.scrollPanelContent = (RectTransform)New("Content", New("Scroll", console.panel.transform).transform).transform;
			console.panelText = New("Text", console.scrollPanelContent, typeof(Text)).GetComponent<Text>();
			console.scrollbar = New("Scrollbar", console.panel.transform, typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
			console.commandField = New("InputField", console.panel.transform, typeof(Image), typeof(InputField)).GetComponent<InputField>();
		}

		/// <summary>A UIMenuPanelController with its named panels, and the components it takes from its object.</summary>
		static GameObject Panels(Transform canvas, string name, string[] panels, params Type[] extra)
		{
			// Every panel controller object carries CanvasGroup, CanvasMover and
			// UIMenuPanelController ahead of the extra types.
			GameObject go = New(name, canvas, new[] { typeof(CanvasGroup), typeof(CanvasMover), typeof(UIMenuPanelController) }.Concat(extra).ToArray());
			// Each named panel becomes an empty child wrapped in a PanelInfo with 600.
			go.GetComponent<UIMenuPanelController>().panels = panels.Select(p => new PanelInfo(New(p, go.transform), 600)).ToArray();
			// All panels after the first start inactive.
			foreach (PanelInfo p in go.GetComponent<UIMenuPanelController>().panels.Skip(1)) p.gameObject.SetActive(false);
			return go;
		}
	}
}
