/*
 * Runs a round of play: it keeps the player transforms, moves this object and a radar marker to
 * follow the player, swaps the player's weapon object, and restarts rounds after a win or a loss.
 * Start registers Messenger listeners, and the handlers react when those messages are broadcast.
 * PassLevel and failLevel show a message and schedule startGame six seconds later. startGame
 * destroys the gangster objects, moves the player to a random spawn point and rebuilds the weapon
 * object through switchWeapon.
 */
using UnityEngine;

public class Game : MonoBehaviour 
{
	
	/// <summary>
	/// Static and shared: set by Start, Update and switchWeapon, and replaced by each new weapon
	/// object.
	/// </summary>
	public static Transform player;
	public static Transform playerController;
	
	public GameObject  leiDaDianPlayer;
			
	        
	public GUITexture leiDaDianGuiTexture;
	
	public GameObject policeObj;
	
	public GameObject[] weapons;
	
	void Start()
	{
		// If this check fails, Start returns before registering any Messenger listener.
		if (!U3dCallAndroid.isValidPackage()) {
			return ;
		}
		player = GameObject.Find("_Player").transform;
		
		Messenger<int>.AddListener("switchWeapon", switchWeapon);
		Messenger.AddListener("PassLevel", PassLevel);
		Messenger.AddListener("failLevel", failLevel);
		Messenger.AddListener("startGame", startGame);
		Messenger.AddListener("setPlayerPosition", setPlayerPosition);
	}

	
	void showLeiDaDian()
	{
		Rect r = leiDaDianGuiTexture.pixelInset;
		
		// Maps world x/z onto the radar texture using the GameData.xs/ys scales; the marker moves
		// up as z grows.
		r.x = -transform.position.x * GameData.xs - Screen.width * 0.5f;
		// With Screen.width 1600, xs is 2.464, so a position x of 10 gives r.x = -24.64 - 800 =
		// -824.64.
		r.y = Screen.height * 0.5f + transform.position.z * GameData.ys;
		
		leiDaDianGuiTexture.pixelInset = r;
	}
	
	
	void Update()
	{
		// Until both transforms are known, each frame retries the lookup by the name _Player and
		// skips following and the radar.
		if (!player || !playerController)
		{
			GameObject o = GameObject.Find("_Player");
			if (o)
			{
				player = o.transform;
				
				playerController = o.GetComponent<Player>().playerController.transform;
			}
			return ;
		}
		
		transform.position = player.position;
		
		showLeiDaDian();
		
	}
	
	public void switchWeapon(int index)
	{
		GUNS gun = (GUNS)index;
		if (gun != GUNS.NULL)
		{
			// A NULL gun is not stored as the selection, so the next startGame restores the last
			// real gun.
			GameData.curSelectedGun = index;
		}
		
		// M3 gets an interval of 1.3, DESERTEAGLE 0.15, and every other value, NULL included, 0.1.
		switch(gun)
		{
		case GUNS.M3:
			Player.ShootingInterval = 1.3f;
			break;
		case GUNS.DESERTEAGLE:
			Player.ShootingInterval = 0.15f;
			break;
		default:
			Player.ShootingInterval = 0.1f;
			break;
		}
		
		GameObject playerObj = GameObject.Find("_Player");
		if (!playerObj)
		{
			// The old object carries this name when the last switch was to NULL.
			playerObj = GameObject.Find("_PlayerFail");
		}
		
		if (playerObj)
		{
			playerController = playerObj.GetComponent<Player>().playerController.transform;		
		}
		
		Transform ptransform = playerController.transform;
		Vector3 v = ptransform.eulerAngles;
		
		// Pitch is zeroed so the new weapon object spawns level.
		v.x = 0;
		ptransform.eulerAngles = v;
		
		GameObject weaponObj = Instantiate(weapons[index], player.position, ptransform.rotation) as GameObject;
		
		// Update and later switches find the player by these names.
		if (gun != GUNS.NULL)
		{
			weaponObj.name = "_Player";
		}
		else
		{
			weaponObj.name = "_PlayerFail";
		}
		player = weaponObj.transform;
		
		playerController = playerObj.GetComponent<Player>().playerController.transform;
		
		// The old object is destroyed only after its controller transform has been read.
		Destroy(playerObj.gameObject);
		
		weaponObj.BroadcastMessage("initPlay");
		
		
		// An empty gun with clips left is loaded with one clip's rounds; for index 1 that is 30.
		if (GameData.gunBullets[GameData.curSelectedGun] == 0 && GameData.gunsBulletsClip[GameData.curSelectedGun] > 0)
		{
			GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
		}
	}
	
	public void PassLevel()
	{
		Messenger<string>.Broadcast("showMsg", GameData.successPassed);
		
		GameData.FlushAllData();
		
		// Invoke calls startGame by name; failLevel uses the same delay.
		Invoke("startGame", 6f);
		
		U3dCallAndroid.showAllAds();
	}
	
	public void failLevel()
	{
		
		Messenger<string>.Broadcast("showMsg", GameData.failPass);
		
		Messenger.Broadcast("PlayerdDie");
		
		Vector3 dir = playerController.transform.TransformDirection(Vector3.forward);
		Vector3 pos = player.transform.position;
		
		// The police object appears 1.5 units ahead of the player along the controller's forward
		// direction.
		pos+= 1.5f * dir;
		Instantiate(policeObj, pos, playerController.transform.rotation);
		GameData.FlushAllData();
		Invoke("startGame", 6f);
		
		U3dCallAndroid.showAllAds();
	}
	
	void startGame()
	{
		
		GameObject[] gos = GameObject.FindGameObjectsWithTag("GangstersDeath");
		
		foreach(GameObject o in gos)
		{
			Destroy(o.gameObject);
		}
		
		gos = GameObject.FindGameObjectsWithTag("Gangsters");
		foreach(GameObject o in gos)
		{
			Destroy(o.gameObject);
		}
		
		// The player is moved first because switchWeapon spawns the new object at player.position.
		setPlayerPosition();
		
		switchWeapon(GameData.curSelectedGun);
		
		Gangster.curFindingOrFightingGCount = 0;
		Player.lifeValue = 100f;
		Messenger.Broadcast("makeGangsters");
		
		GameData.playerWin = 0;
		
		GameData.gameState = GameState.GAMEPLAY;
	}
	
	public  void setPlayerPosition()
	{
		GameObject[] gos = GameObject.FindGameObjectsWithTag("PlayerPos");
		
		
		// Integer Random.Range excludes the upper bound, so any PlayerPos object can be picked; at
		// least one must exist.
		GameObject pp = gos[Random.Range(0, gos.Length)];
		player.position = pp.transform.position;
		player.rotation = pp.transform.rotation;
	}
	
	public void AddPointsByAds(string coinsStr)
	{
		try
		{
			// A parse failure or overflow is swallowed by the catch: no coins are added and no
			// message is shown. For "50" the English text becomes "Got 50 Coins."
			int coins = int.Parse(coinsStr);
			string s = GameData.getCoinDesc;
			s = s.Replace("$", "" + coins);
			
			GameData.saveCoinCount(GameData.coinCount + coins);
			Messenger<string>.Broadcast("showMsg", s);
		}
		catch (System.Exception)
		{
		}
		
	}
	
}
