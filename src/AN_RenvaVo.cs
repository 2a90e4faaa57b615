/*
 * A static facade that forwards each game-side request to a static method of one Android Java
 * class, selected by name, through AN_ProxyPool.CallStatic. Every public method is a one-line
 * wrapper that passes its arguments unchanged, and none of them returns a value. The native method
 * names do not always match the C# names. For example, OpenResume sends "Resume", OpenPromoSmall
 * sends "OpenPromo", and InitializeSession sends the lower-case "initializeSession".
 */
using UnityEngine;


#pragma warning disable

public class AN_Renvavo  {
	
	/// <summary>
	/// Every wrapper resolves its method on this one class name, so the name must match the native
	/// class exactly.
	/// </summary>
	private const string CLASS_NAME = "com.renvavobridge.ActRenvavo";
	
	public  static void SetAppLang(int locale) {
		CallAndroidNativeBridge ("SetAppLang", locale);		
	}
	
	public static void InitializeSession(string appName, int locale) {
		CallAndroidNativeBridge("initializeSession", appName, locale);
	}
	
	public static void InitAppPang(){
		CallAndroidNativeBridge("InitAppPang");
	}
	
	public static void OpenAppPang(string userId) {
		CallAndroidNativeBridge("OpenAppPang", userId);
	}
	
	public static void OpenPromoFree(string userId) {
		CallAndroidNativeBridge("OpenPromoFree", userId);
	}
	
	public static void OpenSignin() {
		CallAndroidNativeBridge("OpenSignin");
	}
	
	public static void OpenSignup() {
		CallAndroidNativeBridge("OpenSignup");
	}
	
	public static void OpenResume() {
		// The native method name is "Resume", not "OpenResume". OpenPause likewise sends "Pause".
		CallAndroidNativeBridge("Resume");
	}
	
	public static void OpenPause() {
		CallAndroidNativeBridge("Pause");
	}
	
	public static void OpenNotice(string userId, bool ignore) {
		// The flag is sent as the integer 1 or 0 rather than as a bool.
		CallAndroidNativeBridge("OpenNotice", userId, (ignore) ? 1 : 0);
	}
	
	public static void OpenPromoSmall () {
		CallAndroidNativeBridge("OpenPromo");
	}
	
	public static void ClosePromoSmall() {
		CallAndroidNativeBridge("ClosePromoSmall");
	}
	
	public static void OpenExit() {
		CallAndroidNativeBridge("OpenExit");
	}

	public static void OpenReview(string url) {
		CallAndroidNativeBridge("OpenReview", url);
	}
	
	public static void SendLog(string tag, string extra, int value) {
		CallAndroidNativeBridge("SendLog", tag, extra, value);
	}
	
	public static void OpenXplayMenu() {
		CallAndroidNativeBridge("OpenXplayMenu");
	}
	
	public static void Logout() {
		CallAndroidNativeBridge("Logout");
	}
	
	public static void GetBundles() {
		CallAndroidNativeBridge("GetBundles");
	}
	
	public static void BuyProduct(string productId) {
		CallAndroidNativeBridge("BuyProduct", productId);
	}
	
	public static void LoadInterstitial() {
		CallAndroidNativeBridge("LoadInterstitial");
	}
	
	public static void ShowInterstitial() {
		CallAndroidNativeBridge("ShowInterstitial");
	}
	
	public static void GetServerURL() {
		CallAndroidNativeBridge("GetServerURL");
	}
	
	//--------------------------------------
	// Native class Bridge
	//--------------------------------------
	
	
	
	private static void CallAndroidNativeBridge(string methodName, params object[] args) {
		
		// With no extra arguments, the params array is empty rather than null, and it is passed
		// through as given.
		AN_ProxyPool.CallStatic(CLASS_NAME, methodName, args);
	}
}
