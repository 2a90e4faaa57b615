// Stand-in for the OpenClik ad manager (interstitial ads on iOS): the scene's object sets instance;
// each call is noted and nothing is shown.
using System;

public class OpenClikManager : UnityEngine.MonoBehaviour
{
	public enum AdType { Interstitial }

	public static OpenClikManager instance;

	void Awake() { instance = this; }

	public void Request(AdType type) { Console.WriteLine("[OpenClik] requested: " + type); }
	public void Show(AdType type) { Console.WriteLine("[OpenClik] shown: " + type); }
	public void Hide() { Console.WriteLine("[OpenClik] hidden"); }
}
