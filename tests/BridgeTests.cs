/*
 * Exercises the platform bridge by calling its callback methods with the strings a device would
 * send, the store through UM_InAppPurchaseManager.StandIn, and the layout of SpriteTable and
 * UITextureSlider. Fresh gives each test a reset engine, an empty data folder and the Android
 * platform. Store wraps the store tests and puts BillingManager's private statics back afterwards,
 * whatever happens inside. The bridge tests read the console for the calls sent to the device and
 * Loading.keys for the "BuyItem" wait, which must be gone once a purchase ends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>The platform bridge (Manager4Game), the store (BillingManager) and the reusable controls.</summary>
public class BridgeTests
{
	/// <summary>
	/// The data path setter makes PlayerPrefs reload, so each test starts with the prefs of a new
	/// folder; Android selects the bridge's Android calls seen in the console output.
	/// </summary>
	static void Fresh()
	{
		EngineLoop.Reset();
		Application.persistentDataPath = Play.NewData();
		Application.platform = RuntimePlatform.Android;
	}

	static Manager4Game StartBridge()
	{
		Fresh();
		return new GameObject("Manager4Game").AddComponent<Manager4Game>();
	}

	[Fact]
	public void SignInAsMemberGuestOrFailed()
	{
		// Console output is captured to read the calls the bridge sends to the device; the finally
		// restores the console even if starting the bridge fails.
		StringWriter device = new StringWriter();
		TextWriter console = Console.Out;
		Console.SetOut(device);
		List<string> answers = new List<string>();
		Manager4Game m;
		try
		{
			m = StartBridge();
			m.SignIn((ok, msg) => answers.Add(ok + " " + msg));
		}
		finally { Console.SetOut(console); }
		Assert.Contains("[Android] com.renvavobridge.ActRenvavo.SendLog(track_game_app_start, , -999)", device.ToString());
		Assert.Contains("[Android] com.renvavobridge.ActRenvavo.OpenSignin()", device.ToString());

		// A member login comes as "id|nickname|profile URL" and fills id, nickName and profileURL
		// in that order.
		m.onLoginSuccess("u1|Nick|http://x");
		Assert.Equal("True u1|Nick|http://x", answers[0]);
		Assert.True(m.isLogin && m.isMember);
		Assert.Equal(new[] { "u1", "Nick", "http://x" }, new[] { m.id, m.user.nickName, m.user.profileURL });

		// Regester logs the user out at once; the plain "Guest" answer then logs in without
		// membership.
		m.Regester((ok, msg) => answers.Add(ok + " " + msg));
		Assert.False(m.isLogin);
		m.onLoginSuccess("Guest");
		Assert.Equal("True Guest", answers[1]);
		Assert.True(m.isLogin);
		Assert.False(m.isMember);

		m.SignIn((ok, msg) => answers.Add(ok + " " + msg));
		m.onLoginFail("denied");
		Assert.Equal("False denied", answers[2]);
		Assert.False(m.isLogin);
	}

	[Fact]
	public void BundleListKeepsFullEntriesOnly()
	{
		Manager4Game m = StartBridge();
		bool? answer = null;
		m.GetBundleList(ok => answer = ok);
		// The device writes the price with a dot, whatever the phone's own locale.
		Play.InCulture("de-DE", () => m.GetBundleSuccess("gold_s|Gold|100 gold|100|1|0.99|USD/short|entry/gold_l|Gold L|1200 gold|1200|10|9.99|KRW"));

		Assert.True(answer);
		// Entries are split on '/'; "short|entry" has only two fields and is dropped, while the
		// two seven-field entries are kept in order.
		Assert.Equal(new[] { "gold_s", "gold_l" }, m.bundleList.Keys);
		Manager4Game.BundleInfo b = m.bundleList["gold_l"];
		// The price is printed with the invariant culture, so 9.99 proves the dot was read as a
		// decimal point under de-DE.
		Assert.Equal("Gold L|1200 gold|1200|10|9.99|KRW", string.Join("|", b.title, b.desc, b.credits, b.axPrice, b.price.ToString(System.Globalization.CultureInfo.InvariantCulture), b.currency));
	}

	[Fact]
	public void BundlePurchaseSucceedsForTheUserOrFails()
	{
		Manager4Game m = StartBridge();
		m.onLoginSuccess("u1|Nick|http://x");
		List<Manager4Game.TransactionInfo> infos = new List<Manager4Game.TransactionInfo>();
		List<bool> oks = new List<bool>();
		Action<bool, Manager4Game.TransactionInfo> note = (ok, info) => { oks.Add(ok); infos.Add(info); };

		m.BuyBundle("gold_s", note);
		// "BuyItem" stays in Loading.keys while a purchase waits and is removed on both success
		// and failure.
		Assert.Contains("BuyItem", Loading.keys);
		m.BuySuccess("tx42|100");
		Assert.True(oks[0] && infos[0].success);
		Assert.Equal(new[] { "tx42", "100", "Nick", "u1", SystemInfo.deviceUniqueIdentifier },
			new[] { infos[0].transactionId, infos[0].credits.ToString(), infos[0].nickName, infos[0].id, infos[0].udid });
		Assert.DoesNotContain("BuyItem", Loading.keys);

		m.BuyBundle("gold_s", note);
		m.BuyFail("declined");
		Assert.False(oks[1] || infos[1].success);
		Assert.Equal("declined", infos[1].message);
		Assert.DoesNotContain("BuyItem", Loading.keys);
	}

	/// <summary>Opens the store on the product table, runs the purchases, and leaves BillingManager's statics clean.</summary>
	static List<string> Store(Action<Action<bool, string>> buys)
	{
		Fresh();
		ProductTable.LoadTable();
		UM_InAppPurchaseManager.StandIn.Reset();
		List<string> answers = new List<string>();
		try
		{
			BillingManager.LoadStore(ok => answers.Add("connected " + ok));
			buys((ok, id) => answers.Add(ok + " " + id));
			Assert.DoesNotContain("BuyItem", Loading.keys);
			return answers;
		}
		finally
		{
			// IsInited and buyComplete are private statics, so reflection clears them; otherwise
			// the next store test would start already connected or with an old callback.
			BindingFlags flags = BindingFlags.NonPublic | BindingFlags.Static;
			typeof(BillingManager).GetField("IsInited", flags).SetValue(null, false);
			typeof(BillingManager).GetField("buyComplete", flags).SetValue(null, null);
			UM_InAppPurchaseManager.StandIn.Reset();
		}
	}

	[Fact]
	public void StoreProductsComeFromTheTable()
	{
		List<string> answers = Store(note =>
		{
			Assert.Equal(5, UltimateMobileSettings.Instance.InAppProducts.Count);
			Assert.Equal("hunterage.inapp_buster2", UM_InAppPurchaseManager.GetProductById("inapp_buster").IOSId);
			Assert.Equal("hunterage.inapp_meat_5000", UM_InAppPurchaseManager.GetProductById("inapp_meat_5000").AndroidTemplate.SKU);
		});
		Assert.Equal(new[] { "connected True" }, answers);
	}

	[Fact]
	public void StoreRefusesForeignOrderIdsAndPayloads()
	{
		List<string> answers = Store(note =>
		{
			// Three purchases in a row: an order id without the "GPA." form and a "forged" payload
			// are each answered "False error"; only the third, "GPA.1" with the default payload,
			// succeeds.
			UM_InAppPurchaseManager.StandIn.SucceedNextPurchase("1299.1371");
			BillingManager.BuyItem("inapp_gold_10000", note);
			UM_InAppPurchaseManager.StandIn.SucceedNextPurchase("GPA.1", "forged");
			BillingManager.BuyItem("inapp_gold_10000", note);
			UM_InAppPurchaseManager.StandIn.SucceedNextPurchase("GPA.1");
			BillingManager.BuyItem("inapp_gold_10000", note);
		});
		Assert.Equal(new[] { "connected True", "False error", "False error", "True GPA.1" }, answers);
	}

	[Theory]
	[InlineData(SpriteTable.Align.Left, 216f)]
	[InlineData(SpriteTable.Align.Right, 110f)]
	[InlineData(SpriteTable.Align.Center, 166f)]
	public void SpriteTableLaysOutANumberRightToLeft(SpriteTable.Align align, float tableX)
	{
		Fresh();
		UIAtlas atlas = EngineLoop.BuildAsset(() => new GameObject("Atlas")).AddComponent<UIAtlas>();
		// Digit sprites are 20 wide except "1" at 12, the comma 8 and the icon 32; slots run
		// "ddd,ddd,di" from the right.
		for (int d = 0; d <= 9; d++) atlas.spriteList.Add(new UISpriteData { name = "score_num_" + d, width = d == 1 ? 12 : 20 });
		atlas.spriteList.Add(new UISpriteData { name = "comma", width = 8 });
		atlas.spriteList.Add(new UISpriteData { name = "icon", width = 32 });
		GameObject prefab = EngineLoop.BuildAsset(delegate
		{
			GameObject root = new GameObject("Table");
			root.transform.localPosition = new Vector3(100f, 0f, 0f);
			SpriteTable t = root.AddComponent<SpriteTable>();
			t.align = align;
			foreach (char slot in "ddd,ddd,di")
			{
				GameObject go = new GameObject(slot.ToString());
				go.transform.parent = root.transform;
				SpriteTableItem item = go.AddComponent<SpriteTableItem>();
				item.Type = slot == 'd' ? SpriteTableItem.ItemType.Number : slot == ',' ? SpriteTableItem.ItemType.Comma : SpriteTableItem.ItemType.Icon;
				go.AddComponent<UISprite>().atlas = atlas;
				go.GetComponent<UISprite>().spriteName = slot == ',' ? "comma" : "icon";
				t.spriteItemArray.Add(item);
			}
			return root;
		});
		// Objects built inside BuildAsset are assets and are not registered with the loop, so the
		// test works on a live Instantiate copy.
		SpriteTable table = UnityEngine.Object.Instantiate(prefab).GetComponent<SpriteTable>();

		table.SetNumber(12345);
		EngineLoop.Step(1f / 30f);

		// 12345 fills six slots (5,4,3, comma, 2,1); the next digit, comma and digit slots stay
		// hidden and the icon is still shown.
		List<SpriteTableItem> shown = table.spriteItemArray.Where(i => i.gameObject.activeSelf).ToList();
		Assert.Equal(new[] { "score_num_5", "score_num_4", "score_num_3", "comma", "score_num_2", "score_num_1", "icon" }, shown.Select(i => i.SpriteImage.spriteName));
		// Each item is centred on its own width: 5 at -10, 4 at -30, 3 at -50, the comma at
		// -60-4=-64, 2 at -68-10=-78, 1 at -88-6=-94 and the icon at -100-16=-116, so the total is
		// 132.
		Assert.Equal(new[] { -10f, -30f, -50f, -64f, -78f, -94f, -116f }, shown.Select(i => i.transform.localPosition.x));
		Assert.Equal(132f, table.TotalWidth);
		// From the original x of 100: Left adds 116 (the last item's centre), Right adds 10 (the
		// first item's centre), Center adds 66 (half of 132).
		Assert.Equal(tableX, table.transform.localPosition.x);
	}

	[Theory]
	[InlineData(UITextureSlider.Align.Left, 0f, -75f)]
	[InlineData(UITextureSlider.Align.Right, -0.25f, 75f)]
	public void TextureSliderCropsFromItsEdge(UITextureSlider.Align align, float uvX, float imageX)
	{
		Fresh();
		UITexture image = new GameObject("Image").AddComponent<UITexture>();
		image.width = 200;
		UITextureSlider slider = new GameObject("Slider").AddComponent<UITextureSlider>();
		image.transform.parent = slider.transform;
		slider.SliderImg = image;
		slider.align = align;
		EngineLoop.Step(1f / 30f);
		// At 0.25 the 200-wide image is scaled to 0.25, 50 units wide, and moved 75 units,
		// (200-50)/2, toward its aligned edge.
		slider.SetValue(0.25f);

		Assert.Equal(new[] { uvX, 0.25f }, new[] { image.uvRect.x, image.uvRect.width });
		Assert.Equal(new Vector3(imageX, 0f, 0f), image.transform.localPosition);
		Assert.Equal(0.25f, image.transform.localScale.x);
	}
}
