/*
 * A persistent singleton that holds the signed-in user, the product bundle list and the
 * interstitial state. On Android it turns game requests into AN_Renvavo calls and takes results
 * through public methods that each receive one string. Each asynchronous request keeps exactly one
 * callback in a field. The result handler copies the callback, clears the field and only then
 * invokes it, so a callback runs at most once and may safely start a new request. On other
 * platforms, sign-in and logout do nothing, while bundles, purchases and interstitials complete at
 * once with stub results.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SA.Common.Pattern;

public class Manager4Game : Singleton<Manager4Game>{
	
	//Login result
	public Action<bool/* Success */, string/* Message */> OnLogin = null;
	
	/// <summary>
	/// Null means logged out or signed in as a guest. isMember is true only when this is set.
	/// </summary>
	public UserInfo user;
	
	public bool isVisible = false;
	/// <summary>
	/// This becomes true when a load completes and is cleared when an ad opens. ShowInterstitial
	/// shows an ad only while it is true.
	/// </summary>
	public bool isLoadInterstitial = false;

	public Dictionary<string, BundleInfo> bundleList = new Dictionary<string, BundleInfo>();
	
	/// <summary>
	/// Because the field is static, only one bundle request can be pending. A second GetBundleList
	/// call overwrites the earlier callback.
	/// </summary>
	static Action<bool> GetBundleCallBack = null;
	/// <summary>
	/// A non-null value marks a purchase in flight. BuyBundle ignores new purchases until
	/// BuySuccess, BuyFail or BuyCancel clears it.
	/// </summary>
	static Action<bool, TransactionInfo> BuyCallBack = null;


	public string id{
		get{
			if(user != null){
				return user.id;
			}
			return string.Empty;
		}
	}
	
	public bool isMember{
		get{
			// After a guest login, isLogin is true but this is false, because onLoginSuccess
			// leaves user null.
			return (user == null) ? false : true;
		}
	}


	public bool isLogin
	{
		get;
		private set;
	}
	
	void Awake()
	{
		// The object survives scene loads, so result methods still find it after the scene
		// changes.
		DontDestroyOnLoad(gameObject);
		
		isLogin = false;
		
		SendLog.Send(SendLog.LogType.track_game_app_start, string.Empty, -999);
	}

	protected override void OnApplicationQuit()
	{
		base.OnApplicationQuit();

		SendLog.Send(SendLog.LogType.track_game_app_exit, string.Empty, -999);
	}
	
	//Login==================================================================================================================
	
	public void SignIn(Action<bool, string> callBack)
	{
		// The flag is reset first, so isLogin turns true only once onLoginSuccess runs.
		isLogin = false;
		
		OnLogin = callBack;
		
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.OpenSignin();
			break;
		case RuntimePlatform.IPhonePlayer:
			// On iPhone no request is made, so the stored callback is never invoked.
			break;
		}
	}

	public void TrackEvent(string tag, string extra, int value){
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.SendLog (tag, extra, value);
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		}
	}

	/// <summary>
	/// This opens the same sign-in screen as SignIn, not OpenSignup.
	/// </summary>
	public void Regester(Action<bool, string> callBack){
		isLogin = false;
		
		OnLogin = callBack;
		
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.OpenSignin();
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		}
	}
	
	/// <summary>
	/// Unlike the other wrappers, this calls the bridge without checking the platform.
	/// </summary>
	public void OpenXplayMenu(){
		AN_Renvavo.OpenXplayMenu();
	}
	
	
	public void Logout()
	{
		isLogin = false;
		
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.Logout();
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		}
	}
	
	//로그아웃 시 Scene Move 하지 않는 함수
	public void Logout_NotMoveScene()
	{
		isLogin = false;
		// Unlike Logout, this also clears user at once. Logout leaves user until onLogout clears
		// it.
		user = null;
		
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.Logout();
			break;
		case RuntimePlatform.IPhonePlayer:
			break;
		}
	}
	
	
	
	//Sdk Message==================================================================================================================
	public void visibleXPlay(string visible)
	{
		// Only the exact lower-case string "true" makes the flag true. Any other value, including
		// null, makes it false.
		if(visible == "true")
		{
			isVisible = true;
		}
		else
		{
			isVisible = false;
		}
	}

	public void onLogout(string result)
	{
		isVisible = false;
		
		if(isMember)
		{
			user = null;
		}
	}
	
	//Login 성공
	public void onLoginSuccess(string result)
	{
		// The exact string "Guest" means a guest login, which leaves user null while still setting
		// isLogin. Any other string is split as "id|nickname|profile", so "abc|Nick|pic.png" gives
		// id "abc". A string with fewer than three fields throws before isLogin or the callback is
		// reached.
		if(result != "Guest")
		{
			string[] args = result.Split('|');
			
			user = new UserInfo();
			user.id = args[0];
			user.nickName = args[1];
			user.profileURL = args[2];

		}
		else
		{
			user = null;
		}
		
		isLogin = true;
		
		if(OnLogin != null)
		{
			// The callback is copied and cleared before it is invoked, so it can call SignIn again
			// without its new callback being wiped.
			Action<bool, string> a = OnLogin;
			OnLogin = null;
			a(true, result);
		}
	}

	/// <summary>
	/// This fills in a fixed user and sets isLogin without any native call, and it does not invoke
	/// OnLogin.
	/// </summary>
	public void DebugLogin()
	{
		user = new UserInfo();
		user.id = "debugTest";
		user.nickName = "Test";
		user.profileURL = "http://cdn.example/images/avatars/2.png";
		
		isLogin = true;
	}
	
	//Login 실패
	public void onLoginFail(string errorResult)
	{
		isLogin = false;

		if(OnLogin != null)
		{

			Action<bool, string> a = OnLogin;
			OnLogin = null;
			a(false, errorResult);
		}
	}
	
	
	
	public class UserInfo
	{
		public string id;
		public string nickName;
		public string profileURL;
	}

	//Buy...................
	public class BundleInfo
	{
		public string productID;
		public string title;
		public string desc;
		public long credits;
		public long axPrice;
		public float price;
		public string currency;
	}
	
	public void GetBundleList(Action<bool> callBack)
	{
		// The list is emptied before the request. On non-Android platforms it stays empty, but the
		// callback still receives true.
		bundleList.Clear();

		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			GetBundleCallBack = callBack;
			AN_Renvavo.GetBundles();
			break;
		default:
			if(callBack != null)
			{
				callBack(true);
			}
			break;
		}
	}
	
	public void GetBundleSuccess(string result)
	{
		// A null result skips parsing but still reports success to the callback.
		if(result != null){
			// Bundles are separated by '/' and fields by '|'. For example,
			// "p1|Coins|desc|100|5|0.99|USD" yields credits 100, axPrice 5, price 0.99 and
			// currency "USD".
			string[] bundles = result.Split('/');
			
			for(int i = 0 ; i < bundles.Length ; i++){
				string[] fields = bundles[i].Split('|');
				
				// Entries with fewer than seven fields are skipped. A non-numeric count or price
				// makes Parse throw, which ends the loop and skips the callback.
				if(fields.Length > 6){
					BundleInfo info = new BundleInfo();
					
					//상품 아이디
					info.productID = fields[0];
					
					//타이틀
					info.title = fields[1];
					
					//설명
					info.desc = fields[2];
					
					//지급 코인
					info.credits = long.Parse(fields[3]);
					
					//수수료 (최소)
					info.axPrice = long.Parse(fields[4]);
					
					//결제 가격
					info.price = float.Parse(fields[5], System.Globalization.CultureInfo.InvariantCulture);
					
					//결제 단위
					info.currency = fields[6];
					
					// Dictionary.Add throws on a repeated product ID, which also stops the parse
					// before the callback runs.
					bundleList.Add(info.productID, info);
				}
			}
		}
		
		if(GetBundleCallBack != null)
		{
			Action<bool> a = GetBundleCallBack;
			GetBundleCallBack = null;
			a(true);
		}
	}
	
	public void GetBundleFail(string message)
	{
		// The message is ignored, and bundleList stays as GetBundleList left it, empty.
		if(GetBundleCallBack != null)
		{
			Action<bool> a = GetBundleCallBack;
			GetBundleCallBack = null;
			a(false);
		}
	}
	
	
	//Buy.................
	public class TransactionInfo
	{
		public string transactionId;
		public int credits;
		public string nickName;
		public string id;
		public string udid;
		public bool success;
		public string message;
	}
	
	public void BuyBundle(string productId, Action<bool, TransactionInfo> callBack)
	{
		// While a purchase is pending, the new request returns without invoking its callback.
		if(BuyCallBack != null) return;
		
		Debug.LogWarning("productId : " + productId);
		
		// Each purchase result handler calls Loading.Disable with this same "BuyItem" key.
		Loading.Enable("BuyItem");
		
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			BuyCallBack = callBack;
			AN_Renvavo.BuyProduct(productId);
			break;
		default:
			TransactionInfo info = new TransactionInfo();
			info.success = false;
			info.message = "Teat";
			if(callBack != null)
			{
				callBack(true, info);
			}
			break;
		}	
	}
	
	public void BuySuccess(string result)
	{
		if(BuyCallBack != null)
		{
			TransactionInfo info = new TransactionInfo();
			info.success = true;

			// The result is expected as "transaction|credits", so "T100|500" gives transactionId
			// "T100" and credits 500. The next steps read user.nickName and user.id, so they need
			// a signed-in, non-guest user.
			string[] args = result.Split('|');

			//거래 아이디
			info.transactionId = args[0];
			info.credits = int.Parse(args[1]);

			//사용자 이름
			info.nickName = user.nickName;

			//사용자 아이디
			info.id = user.id;

			//사용자 기기 아이디
			info.udid = SystemInfo.deviceUniqueIdentifier;

			Action<bool, TransactionInfo> a = BuyCallBack;
			BuyCallBack = null;

			a(true, info);
		}

		// Loading is disabled even when no callback was pending.
		Loading.Disable("BuyItem");
	}
	
	public void BuyFail(string result)
	{
		Debug.Log("Buy Fail : " + result);
		
		if(BuyCallBack != null)
		{
			TransactionInfo info = new TransactionInfo();
			info.success = false;
			info.message = result;
			Action<bool, TransactionInfo> a = BuyCallBack;
			BuyCallBack = null;

			a(false, info);
		}
		
		Loading.Disable("BuyItem");
	}
	
	public void BuyCancel(string result)
	{
		Debug.Log("Buy Cancel : " + result);
		
		if(BuyCallBack != null)
		{
			TransactionInfo info = new TransactionInfo();
			info.success = false;
			info.message = result;
			Action<bool, TransactionInfo> a = BuyCallBack;
			BuyCallBack = null;
			
			a(false, info);		}
		
		Loading.Disable("BuyItem");

	}
	
	/// <summary>
	/// A pending purchase is only logged. BuyCallBack and the loading state stay set until a later
	/// success, fail or cancel arrives.
	/// </summary>
	public void BuyPendingTransaction(string result)
	{
		//구매가 보류 중
		Debug.Log("BuyPendingTransaction : " + result);
	}

	public void LoadInterstitial()
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			AN_Renvavo.LoadInterstitial();
			break;
		default:
			// Off Android, the ad is marked as loaded immediately.
			OnLoadInterstitial(string.Empty);
			break;
		}
	}

	public void ShowInterstitial(Action callBack)
	{
		switch (Application.platform)
		{
		case RuntimePlatform.Android:
			if(isLoadInterstitial)
			{
				// The callback is stored only when an ad is actually shown. If no ad is loaded,
				// the callback is dropped and only a new load is started.
				InterstitialCallBack = callBack;
				AN_Renvavo.ShowInterstitial();
				return;
			}
			LoadInterstitial();
			break;
		default:
			if(isLoadInterstitial)
			{
				// Off Android, open and close run synchronously. Opening clears the loaded flag,
				// then closing invokes the callback and reloads, which sets the flag again.
				OnOpenInterstitial(string.Empty);
				InterstitialCallBack = callBack;
				OnCloseInterstitial(string.Empty);
				return;
			}
			LoadInterstitial();
			break;
		}

	}

	/// <summary>
	/// This is static and holds one callback. OnCloseInterstitial consumes it.
	/// </summary>
	static Action InterstitialCallBack = null;

	public void OnLoadInterstitial(string result)
	{
		isLoadInterstitial = true;
	}
	public void OnOpenInterstitial(string result)
	{
		isLoadInterstitial = false;
	}
	public void OnCloseInterstitial(string result)
	{
		if(InterstitialCallBack != null)
		{
			Action a = InterstitialCallBack;
			InterstitialCallBack = null;
			a();
		}
		
		// A reload starts after every close, even without a callback, so the next show normally
		// has an ad ready.
		LoadInterstitial();
	}

	public void GetServerURL()
	{
		switch(Application.platform){
		case RuntimePlatform.Android:
			AN_Renvavo.GetServerURL();
			break;
		default:
			break;
		}
	}
	
	/// <summary>
	/// The received string is stored in Config.BASE_URL unchanged, with no validation.
	/// </summary>
	public void SetServerURL(string url)
	{
		Debug.Log("URL : " + url);
		Config.BASE_URL = url;
	}
	
	
	
}
