/*
 * Builds the scene the game runs in, with no engine or device, and drives it from the console.
 * buildScene makes GameData and a Game that holds one weapon prefab per entry of GameData.guns, a
 * police prefab and the radar marker. It also makes one live AK47 player named _Player and tagged
 * spawn and gangster markers. Main registers printing listeners for the game's three messages and
 * runs the first frame, in which Start runs on each new behaviour. After that, each typed line is
 * one command: a valid one is followed by one frame and a status line, an invalid one by the usage
 * text and no frame.
 */
using System.Globalization;
using UnityEngine;

/// <summary>
/// The start: does the host's part (builds the game's scene, runs frames) and takes typed commands,
/// calling Game directly as its listeners would have been called behind the package check.
/// </summary>
public static class Example
{
	const string usage = "commands: weapon N | win | fail | spawn | coins TEXT | move X Z | wait SECONDS";
	
	/// <summary>
	/// Starts a fresh scene holding what the game's scene holds, and returns its Game.
	/// </summary>
	public static Game buildScene()
	{
		Host.newScene();
		Screen.width = 800;
		Screen.height = 480;
		new GameObject("GameData").AddComponent<GameData>();
		Game game = new GameObject("Game").AddComponent<Game>();
		game.weapons = new GameObject[GameData.guns.Length];
		for (int i = 0; i < game.weapons.Length; i++)
		{
			GameObject weapon = new GameObject(GameData.guns[i]);
			GameObject controller = new GameObject("playerController");
			controller.transform.parent = weapon.transform;
			// Instantiate points a copy's playerController at the copy of this child, so each live
			// player gets its own controller.
			weapon.AddComponent<Player>().playerController = controller;
			// Once taken out of the scene, the prefab is neither found by Find nor run by frames.
			game.weapons[i] = Host.prefab(weapon);
		}
		GameObject police = new GameObject("police");
		police.tag = "Police";
		game.policeObj = Host.prefab(police);
		game.leiDaDianPlayer = new GameObject("leiDaDianPlayer");
		game.leiDaDianGuiTexture = game.leiDaDianPlayer.AddComponent<GUITexture>();
		Object.Instantiate(game.weapons[(int)GUNS.AK47], new Vector3(0, 0, 0), Quaternion.identity).name = "_Player";
		addObject("PlayerPos", 10, 5, 90);
		addObject("PlayerPos", -20, 30, 180);
		addObject("PlayerPos", 0, -15, 270);
		addObject("Gangsters", 5, 20, 0);
		addObject("Gangsters", -8, 12, 0);
		addObject("GangstersDeath", 3, -4, 0);
		return game;
	}
	
	static void addObject(string tag, float x, float z, float yAngle)
	{
		GameObject o = new GameObject(tag);
		o.tag = tag;
		o.transform.position = new Vector3(x, 0, z);
		o.transform.rotation = Quaternion.Euler(0, yAngle, 0);
	}
	
	public static void Main()
	{
		Game game = buildScene();
		Messenger<string>.AddListener("showMsg", s => System.Console.WriteLine("showMsg: " + s));
		Messenger.AddListener("PlayerdDie", () => System.Console.WriteLine("PlayerdDie"));
		Messenger.AddListener("makeGangsters", () => System.Console.WriteLine("makeGangsters"));
		System.Console.WriteLine("saves kept in " + Application.persistentDataPath);
		Host.frame();
		System.Console.WriteLine("package check: " + (U3dCallAndroid.isValidPackage() ? "passed" : "refused, so Game registered no listeners"));
		string line;
		while ((line = System.Console.ReadLine()) != null)
		{
			// An empty line yields no words, so words[0] throws inside run and the line is
			// answered with the usage.
			if (!run(game, line.Split(' ', System.StringSplitOptions.RemoveEmptyEntries)))
			{
				System.Console.WriteLine(usage);
				continue;
			}
			Host.frame();
			System.Console.WriteLine(status(game));
		}
	}
	
	static bool run(Game game, string[] words)
	{
		try
		{
			switch (words[0])
			{
			case "weapon":
				int n = int.Parse(words[1]);
				if (n < 0 || n >= game.weapons.Length)
				{
					return false;
				}
				game.switchWeapon(n);
				return true;
			case "win":
				game.PassLevel();
				return true;
			case "fail":
				game.failLevel();
				return true;
			case "spawn":
				game.setPlayerPosition();
				return true;
			case "coins":
				game.AddPointsByAds(words[1]);
				return true;
			case "move":
				// Only x and z change, and y is kept. Invariant parsing reads 1.5 with a dot
				// whatever the machine's culture.
				Game.player.position = new Vector3(float.Parse(words[1], CultureInfo.InvariantCulture), Game.player.position.y, float.Parse(words[2], CultureInfo.InvariantCulture));
				return true;
			case "wait":
				wait(float.Parse(words[1], CultureInfo.InvariantCulture));
				return true;
			}
		}
		catch (System.Exception e) when (e is System.FormatException || e is System.IndexOutOfRangeException)
		{
		}
		// Reached for an unknown command or for a missing or unparsable word; other exceptions
		// still propagate.
		return false;
	}
	
	/// <summary>
	/// Runs frames for that many seconds.
	/// </summary>
	public static void wait(float seconds)
	{
		// With frameTime 0.125, wait 6 runs 48 frames and wait 0.1 runs one; zero or less runs
		// none.
		for (float t = seconds; t > 0; t -= Host.frameTime)
		{
			Host.frame();
		}
	}
	
	static string status(Game game)
	{
		int gun = GameData.curSelectedGun;
		Rect r = game.leiDaDianGuiTexture.pixelInset;
		return string.Format(CultureInfo.InvariantCulture,
			"{0} gun {1} at {2} facing {3:0.0} bullets {4} clips {5} coins {6} {7} life {8} radar ({9:0.00}, {10:0.00}) police {11} gangsters {12}",
			Game.player.gameObject.name, GameData.guns[gun], Game.player.position, Game.player.eulerAngles.y,
			GameData.gunBullets[gun], GameData.gunsBulletsClip[gun], GameData.coinCount, GameData.gameState, Player.lifeValue,
			r.x, r.y, GameObject.FindGameObjectsWithTag("Police").Length, GameObject.FindGameObjectsWithTag("Gangsters").Length);
	}
}
