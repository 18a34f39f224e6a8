/*
 * Drives the store as a player would: opens it from the main menu and clicks item buttons that are
 * drawn through a virtual-window camera onto a scroll area. Buy has to map a button's position in
 * the window camera's view back to the main screen. The tests check coin purchases, a refused
 * purchase the player cannot afford, and the unlock's round trip through the test store dialog.
 */
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	public class StoreTests : Scene
	{
		/// <summary>The store dialog: its scroll area draws the item buttons through a virtual window camera on layer 10.</summary>
		static GameObject StorePrefab()
		{
			GameObject item = Prefab("Store Item");
			// Layer 10 matches the window camera's culling mask 1 << 10, so only the item buttons
			// are drawn into the scroll area's window.
			item.layer = 10;
			item.transform.localScale = new Vector3(8, 4, 1);
			StoreButton button = item.AddComponent<StoreButton>();
			item.AddComponent<MeshCollider>();
			button.productIcon = Child(item, "Product", typeof(MeshRenderer));
			button.costIcon = Child(item, "Cost Icon", typeof(MeshRenderer));
			button.titleText = Child(item, "Title", typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>();
			button.costText = Child(item, "Cost", typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();
			button.itemCount = Child(item, "Count", typeof(TextMesh), typeof(CCText)).GetComponent<CCText>();

			GameObject windowCamera = Prefab("Store Camera");
			Camera camera = windowCamera.AddComponent<Camera>();
			camera.orthographic = true;
			camera.orthographicSize = 10;
			camera.cullingMask = 1 << 10;
			ScrollActor actor = windowCamera.AddComponent<ScrollActor>();
			// Start and end are the same point, so the window camera starts at z -10 and has no
			// distance to scroll.
			actor.startPos = actor.endPos = new Vector3(0, 0, -10);

			GameObject store = Prefab("Store");
			DialogController dialog = store.AddComponent<DialogController>();
			GameObject area = Child(store, "Scroll Area", typeof(MeshCollider));
			area.transform.localPosition = new Vector3(0, 0, -1);
			area.transform.localScale = new Vector3(8, 8, 1);
			area.AddComponent<MeshRenderer>().sharedMaterial = new Material();
			ScrollArea scroll = area.AddComponent<ScrollArea>();
			scroll.virtualWindow = true;
			scroll.virtualWinCamPrefab = windowCamera;
			// With a virtual window, the scroll area shows its window camera's output instead of
			// drawing the items directly, using the Store render target.
			scroll.renderTargetType = RenderTargetManager.RenderTargetType.Store;

			StoreManager manager = store.AddComponent<StoreManager>();
			manager.controller = dialog;
			manager.storeItem = item;
			manager.scrollArea = scroll;
			manager.coinCounter = Child(store, "Coins", typeof(TextMesh), typeof(LocalizeText)).GetComponent<LocalizeText>();
			manager.coinCounter.textID = "coins";
			// Grid settings for the item buttons: the first at (-5, 5), each next one 10 further
			// in x or 5 lower in y.
			manager.startX = -5;
			manager.startY = 5;
			manager.stepX = 10;
			manager.stepY = -5;
			return store;
		}

		/// <summary>The test store's dialog, one button for each answer, in a row along the bottom.</summary>
		static GameObject TestStorePrefab()
		{
			GameObject dialog = Prefab("Test Store");
			DialogController control = dialog.AddComponent<DialogController>();
			foreach (TestStoreButton.State state in System.Enum.GetValues(typeof(TestStoreButton.State)))
			{
				GameObject go = Child(dialog, state.ToString(), typeof(MeshCollider));
				// Each answer button sits 3 units right of the previous one: state 0 at x -4.5,
				// state 1 at -1.5, and so on. All are at y -3 and z -1, in front of the dialog.
				go.transform.localPosition = new Vector3(-4.5f + 3 * (int)state, -3, -1);
				TestStoreButton button = go.AddComponent<TestStoreButton>();
				button.storeState = state;
				button.control = control;
			}
			return dialog;
		}

		StoreManager store;

		/// <summary>The main menu with its store button, the store opened through it.</summary>
		void OpenStore()
		{
			Managers();
			// Set before the store is opened, so the unlock purchase can show this dialog.
			Store.Instance.testStoreDialog = TestStorePrefab();
			Build("Main Menu", typeof(MainMenu)).active = true;
			GameObject open = Build("Store Button", typeof(MeshCollider), typeof(ButtonOpenStore));
			open.transform.position = new Vector3(0, -4, 0);
			open.GetComponent<ButtonOpenStore>().store = StorePrefab();
			open.active = true;
			// One frame lets the new objects start before the click; 50 frames let the store
			// dialog finish opening before its StoreManager is looked up.
			Frames(1);
			Click(open);
			Frames(50);
			store = Object.FindObjectOfType(typeof(StoreManager)) as StoreManager;
		}

		void Buy(string product)
		{
			// Array.Find returns null for an unknown product, so the next line would then throw.
			StoreButton button = System.Array.Find(store.buttonList, b => b.item.ProductID == product);
			ScrollArea area = store.scrollArea;
			Camera window = area.virtualWindowCamera;
			// The button's point in the window camera's render texture is scaled to 0..1 and
			// shifted by -0.5, which gives a point on the scroll area's unit quad. It is taken at
			// z -0.5, on the quad's front. A button at the window's center maps to local (0, 0,
			// -0.5), the middle of the area; TransformPoint turns that into a world point for the
			// main camera.
			Vector3 v = ScreenPoint(window, button.transform.position, window.targetTexture.width, window.targetTexture.height);
			Vector3 world = area.transform.TransformPoint(new Vector3(v.x / window.targetTexture.width - 0.5f, v.y / window.targetTexture.height - 0.5f, -0.5f));
			Click(OnScreen(world));
		}

		[Fact]
		public void ThePlayerBuysPowerUpsWithCoins()
		{
			OpenStore();
			Assert.True(store);
			Assert.True(GameState.IsGamePaused);
			Assert.Equal(Store.Instance.StoreItemCount, store.buttonList.Length);
			// A fresh profile starts with 500 coins, shown through the coins text ID.
			Assert.Equal("500", store.coinCounter.Text);

			Buy("bomb");
			// The bomb cost 250 of the 500 coins, and its button's count now reads x1.
			Assert.Equal(250, GameState.Coins);
			Assert.Equal(1, GameState.PowerupBombs);
			Assert.Equal("x1", System.Array.Find(store.buttonList, b => b.item.ProductID == "bomb").itemCount.Text);

			// lightning costs 400: the button is off and nothing is bought
			Buy("lightning");
			Assert.Equal(250, GameState.Coins);
			Assert.Equal(0, GameState.PowerupLightning);
		}

		[Fact]
		public void TheUnlockGoesToTheAppStoreAndAnsweredUnpaidGrantsNothing()
		{
			OpenStore();
			// The whole round trip is repeated for each answer, opening the store again at the end
			// of each pass.
			foreach (TestStoreButton.State answer in new[] { TestStoreButton.State.Success, TestStoreButton.State.Cancel })
			{
				Buy("unlock");
				Frames(50);
				// The test store's answer buttons exist only after the unlock has opened that
				// dialog, so they are looked up now.
				TestStoreButton button = System.Array.Find((TestStoreButton[])Object.FindObjectsOfType(typeof(TestStoreButton)), b => b.storeState == answer);
				Click(button.gameObject);
				Frames(50);

				// In neither case is premium granted; the notice text tells a declined payment
				// from a cancelled one.
				Assert.False(GameState.IsPremium.Value);
				NotificationDialogController notice = Object.FindObjectOfType(typeof(NotificationDialogController)) as NotificationDialogController;
				bool cancel = answer == TestStoreButton.State.Cancel;
				Assert.Equal(cancel ? "Purchase cancelled" : "Purchase failed", notice.titleText.Text);
				Assert.Equal(cancel ? "The payment was cancelled." : "The payment was declined.", notice.description.Text);
				// Escape on the main menu closes the notice, and does not quit
				Key(KeyCode.Escape);
				Frames(50);
				Assert.False(EngineHost.QuitRequested);
				Assert.False(notice);
				// the store closed for the purchase; open it again
				Click(((ButtonOpenStore)Object.FindObjectOfType(typeof(ButtonOpenStore))).gameObject);
				Frames(50);
				store = Object.FindObjectOfType(typeof(StoreManager)) as StoreManager;
			}
		}
	}
}
