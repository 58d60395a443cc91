using UnityEngine;

/// <summary>
/// The game's bridge to its Android activity.
/// </summary>
public class U3dCallAndroid
{
	static AndroidJavaObject currentActivity()
	{
		return new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
	}
	
	/// <summary>
	/// The package check: true only inside the game's own Android package.
	/// </summary>
	public static bool isValidPackage()
	{
		return currentActivity().Call<string>("getPackageName") == GameData.packageName;
	}
	
	/// <summary>
	/// The ad walls live on the Android side.
	/// </summary>
	public static void showAllAds()
	{
		currentActivity().Call("showAllAds");
	}
	
	public static bool isZh()
	{
		return Application.systemLanguage == SystemLanguage.Chinese;
	}
}
