using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts with a fresh save folder and hears what the HUD and spawner would hear.
/// </summary>
public abstract class Fresh
{
	protected static List<string> heard = new List<string>();
	
	static Fresh()
	{
		Messenger<string>.AddListener("showMsg", heard.Add);
		Messenger.AddListener("PlayerdDie", () => heard.Add("PlayerdDie"));
		Messenger.AddListener("makeGangsters", () => heard.Add("makeGangsters"));
	}
	
	protected Fresh()
	{
		Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
		heard.Clear();
	}
	
	protected static void firstFrame(string culture = "en-US")
	{
		CultureInfo.CurrentUICulture = new CultureInfo(culture);
		Host.frame();
	}
	
	/// <summary>
	/// A launch with only GameData in the scene.
	/// </summary>
	protected static void startGameData(string culture = "en-US")
	{
		Host.newScene();
		new GameObject("GameData").AddComponent<GameData>();
		firstFrame(culture);
	}
	
	/// <summary>
	/// A new launch reads only the save file: it is copied to a new folder that the store has not read.
	/// </summary>
	protected static void relaunch()
	{
		string next = Directory.CreateTempSubdirectory().FullName;
		File.Copy(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"), Path.Combine(next, "PlayerPrefs.txt"));
		Application.persistentDataPath = next;
		startGameData();
	}
}
