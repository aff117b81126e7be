// The menus, settings, store, photo and popup jobs, run as the host runs them; the menu's
// navigation stack and a paid purchase (the billing stand-in set to paid here alone).
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class MenuTests
	{
		/// <summary>
		/// Looks the controller up on every read, so after a restart it returns the new scene's
		/// instance.
		/// </summary>
		static UIMenuPanelController Menu { get { return Object.FindObjectOfType<UIMenuPanelController>(); } }

		[Fact]
		public void PanelsOpenAndEscapeGoesBackOutOfTheBattleRoomAndTheWardrobeThenAsksToExit()
		{
			TestGame.StartPlayed();
			TestGame.Run("click UIUpgradeController.GoToRoom 16", "wait 2", "click BattleController.Settings", "wait 1.5");
			// Opening Store from Settings stacks it above Settings, so the first Escape must come
			// back to Settings and no Store title may remain.
			Assert.Contains("Store/Title: Store", TestGame.Run("click UIMenuPanelController.SwitchPanel Store", "wait 1.5", "show"));
			string back = TestGame.Run("key Escape", "wait 1.5", "show");
			Assert.Contains("Settings/Title: Settings", back);
			Assert.DoesNotContain("Store/Title", back);
			// These two Escapes close Settings and then leave room 16, which lands in room 8.
			TestGame.Run("key Escape", "wait 1.5", "key Escape", "wait 3");
			Assert.Equal(8, GameManager.Instance.currentRoom);
			string intro = TestGame.Run("click UIIntroController.ShowRoomDisplay 4", "wait 1", "show");
			Assert.Contains("txtTitle: WARDROBE", intro);
			Assert.Contains("txtContent: WARDROBE ROOM", intro);
			TestGame.Run("click UIIntroController.HideRoomDisplay", "wait 1");

			UIWardrobeController wardrobe = Object.FindObjectOfType<UIWardrobeController>();
			// Escape with the wardrobe open closes only its container, so the exit prompt waits
			// for the next press.
			TestGame.Run("click UIWardrobeController.ShowWardrobe true", "wait 2", "key Escape", "wait 2");
			Assert.False(wardrobe.container.activeSelf);
			Assert.Contains("txtTitle: CONFIRM EXIT", TestGame.Run("key Escape", "wait 1", "show"));
			TestGame.Run("click UIPopUpController.OnClickNo", "wait 1");
			// No dismisses the prompt without a quit request, so the next Escape opens the prompt
			// again and only Yes logs Application.Quit.
			Assert.False(Application.quitRequested);
			Assert.Contains("Application.Quit", TestGame.Run("key Escape", "wait 1", "click UIPopUpController.OnClickYes"));
		}

		[Fact]
		public void VolumeSlidersSetTheMixerAndTheNextStartAppliesThem()
		{
			string save = TestGame.Start();
			TestGame.Run("wait 3");
			Menu.bgmSlider.value = 0.25f;
			Menu.sfxSlider.value = 0.5f;
			// Slider 0.25 reads back as -60 from the BGM mixer parameter at once, without waiting
			// a frame.
			MonoSingleton<AudioManager>.Instance.mixer.GetFloat("BGMVolume", out float bgm);
			Assert.Equal(-60f, bgm);
			TestGame.Run("pause");

			// Restarting on the same folder resets the statics; the new start's log shows the
			// mixer set from the stored sliders (BGM -60, SFX -40 for 0.5), while sfxVolume keeps
			// the slider's 0.5.
			TestGame.Restart(save);
			string log = TestGame.Run("wait 3");
			Assert.Contains("Audio: mixer BGMVolume = -60", log);
			Assert.Contains("Audio: mixer SFXVolume = -40", log);
			Assert.Equal(0.5f, GameManager.Instance.sfxVolume);
		}

		[Fact]
		public void AnUnpaidPurchaseIsToldAndAnAdGivesFortyGems()
		{
			TestGame.Start();
			// With billing answering unpaid, the 550 pack shows PURCHASE FAILED and gems stay 0.
			string log = TestGame.Run("wait 3", "click StoreManager.Buy gems_550", "wait 1", "show");
			Assert.Contains("Billing: gems_550 not paid", log);
			Assert.Contains("txtTitle: PURCHASE FAILED", log);
			Assert.Equal(0, GameManager.Instance.gems);

			// Yes dismisses the failure popup first; the ad then adds 40 to the 0 gems, so the
			// counter reads 40.
			log = TestGame.Run("click UIPopUpController.OnClickYes", "wait 1", "click StoreManager.GetGemFromAds", "wait 1", "show");
			Assert.Contains("txtContent: YOU GOT 40 GEMS!", log);
			Assert.Contains("txtGemCount: 40", log);
		}

		[Fact]
		public void CaptureWritesAFramedPictureThatShareHandsOnAndDeletesOlderOnes()
		{
			string save = TestGame.Start();
			Directory.CreateDirectory(save);
			// An empty older screenshot is planted so the capture can be seen removing it: exactly
			// one screenshot file remains, under a new name.
			File.WriteAllText(Path.Combine(save, "screenshot_old.png"), "");
			string log = TestGame.Run("wait 3", "click Screenshot.Capture", "wait 2", "show");
			string[] files = Directory.GetFiles(save, "screenshot*");
			Assert.Single(files);
			Assert.NotEqual("screenshot_old.png", Path.GetFileName(files[0]));
			// The first four bytes must equal this fixed header, so an empty or text file fails.
			Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(files[0])[..4]);
			Assert.Contains("Buttons/Share/Text: SHARE", log);

			log = TestGame.Run("click Screenshot.Share", "click Screenshot.ClosePanel", "wait 1");
			Assert.Contains("Android: android.net.Uri.parse(file://" + files[0] + ")", log);
			Assert.Contains("startActivity", log);
			Assert.False(Object.FindObjectOfType<Screenshot>().group.gameObject.activeSelf);
		}

		[Fact]
		public void PopupsWithOneOrTwoButtonsRunTheirCallbacksAndClose()
		{
			TestGame.Start();
			TestGame.Run("wait 3");
			List<string> calls = new List<string>();
			UIPopUpController.Instance.ShowPopUp("NOTICE", "One button", ButtonType.ONE, PopUpType.NORMAL, () => calls.Add("ok"));
			string log = TestGame.Run("wait 1", "show");
			Assert.Contains("txtCenterButton: OK", log);
			Assert.DoesNotContain("txtLeftButton", log);
			Assert.DoesNotContain("One button", TestGame.Run("click UIPopUpController.OnClickYes", "wait 1", "show"));

			UIPopUpController.Instance.ShowPopUp("QUESTION", "Two buttons", ButtonType.TWO, PopUpType.WARNING, () => calls.Add("yes"), () => calls.Add("no"));
			log = TestGame.Run("wait 1", "show");
			Assert.Contains("txtLeftButton: YES", log);
			Assert.Contains("txtRightButton: NO", log);
			// OnClickNo runs only the second callback, so the list ends as ok then no, with no
			// yes.
			Assert.DoesNotContain("Two buttons", TestGame.Run("click UIPopUpController.OnClickNo", "wait 1", "show"));
			Assert.Equal(new[] { "ok", "no" }, calls);
		}

		[Fact]
		public void TheNavigationStackPushesGoesBackAndExitsToEmpty()
		{
			TestGame.Start();
			TestGame.Run("wait 3");
			UIMenuPanelController menu = Menu;
			// The private list is read once by reflection; it is the live field object, so later
			// asserts see each push and pop.
			List<string> stack = (List<string>)typeof(UIMenuPanelController).GetField("navigationStack", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(menu);
			// Store is switched to twice but held once: switching to the panel already on top
			// pushes nothing.
			TestGame.Run("click UIMenuPanelController.SwitchPanel Settings", "wait 1.5", "click UIMenuPanelController.SwitchPanel Store", "wait 1.5", "click UIMenuPanelController.SwitchPanel Store", "wait 1.5");
			Assert.Equal(new[] { "Settings", "Store" }, stack);

			TestGame.Run("click UIMenuPanelController.SwitchBack", "wait 1.5");
			Assert.Equal(new[] { "Settings" }, stack);
			Assert.True(menu.menuContainer.Find("Settings").gameObject.activeSelf);
			Assert.False(menu.menuContainer.Find("Store").gameObject.activeSelf);

			// Going back from the last entry empties the stack, hides the menu container and shows
			// panels[0] again.
			TestGame.Run("click UIMenuPanelController.SwitchBack", "wait 1.5");
			Assert.Empty(stack);
			Assert.False(menu.menuContainer.gameObject.activeSelf);
			Assert.True(menu.panels[0].gameObject.activeSelf);
		}

		[Fact]
		public void APaidPurchaseCreditsThePack()
		{
			TestGame.Start();
			TestGame.Run("wait 3");
			// Billing pays for every id only inside this try; finally restores the unpaid answer
			// even if the assert fails.
			Billing.BillingService.Answer(id => true);
			try { Assert.Contains("txtContent: YOU GOT 1200 GEMS!", TestGame.Run("click StoreManager.Buy gems_1200", "wait 1", "show")); }
			finally { Billing.BillingService.Answer(id => false); }
			Assert.Equal(1200, GameManager.Instance.gems);
		}
	}
}
