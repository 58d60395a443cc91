/*
 * Holds the game's shared settings, per-gun tables and texts as static fields, persists them
 * through the PlayerPrefs store, and provides touch tests for GUI textures. Start runs initData
 * and then derives the radar scales xs and ys. initData loads each stored key or seeds it from the
 * field's default, then switches the ad wall, grants daily coins and picks the language strings.
 * Every save method writes one key and flushes; most also update the matching field. The per-gun
 * arrays are parallel and share one gun index.
 */
using System;
using UnityEngine;

public class GameData : MonoBehaviour
{
	public const float EnemyShootPlayerDistance = 20f;
	public const float fireInterval = 0.5f;
	
	/// <summary>
	/// World extents used as divisors for the radar scales in Start.
	/// </summary>
	public const float xWidth = 125f;
	public const float yHeight= 143f;
	    
	/// <summary>
	/// Pixels per world unit on the radar, set in Start and read by Game.showLeiDaDian.
	/// </summary>
	public static float xs;
    public static float ys;
	
	/// <summary>
	/// Written from touch input and read by the hit tests; a successful release test zeroes
	/// touchUpPosition.
	/// </summary>
	public static Vector2 touchDownPosition;
	public static Vector2 touchUpPosition;
	
	public static long adsTime;
	public static long curActivationTime;
	
	/// <summary>
	/// Radar width in pixels for an 800-pixel-wide screen; Start scales it by Screen.width / 800.
	/// </summary>
	public static float leiDaWidth =154f;
	
	public static bool isSound = true;
	
	public static bool bCh = false;
	
	/// <summary>
	/// Starts at GAMEMENU; Game.startGame sets GAMEPLAY.
	/// </summary>
	public static GameState gameState = GameState.GAMEMENU;
	
	/// <summary>
	/// Gun names are also store keys: the clip count sits under the name, the activation flag under
	/// the name plus BA.
	/// </summary>
	public static string[] guns = {"DESERTEAGLE", "AK47", "SG552", "M4A1", "MP5", "AUG", "P90", "M3", "MAC10", "NULL"};
	
	/// <summary>
	/// Each per-gun array holds ten entries in gun order; initData indexes guns by the loop
	/// counter, so lengths must match.
	/// </summary>
	public static bool[] gunsBActivate = {true, true, false, false, false, false, false, false, false, false};
	
	public static int[] gunsPrice = {6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000, 6000};
	public static int[] gunsBulletsClip = { 20,  20, 5, 5, 5, 5, 5, 5, 5, 0};
	/// <summary>
	/// Loaded rounds per gun, sized from guns and starting at zero; this class never stores it.
	/// </summary>
	public static int[] gunBullets = new int[guns.Length];
	
	/// <summary>
	/// One clip's rounds per gun; Game.switchWeapon uses it to refill an empty gun.
	/// </summary>
	public static int[] gunsBulletsPerClip = {15, 30, 30, 30, 30, 30, 50,  8, 30, 0};
	public static float[] gunsAttackPower = {50, 25, 25, 25, 25, 25, 15, 101, 25, 0};
	
	public static int[] gunsBulletsPrice = {80, 100, 100, 100, 100, 100, 90 , 60, 100, 0} ;
	
	/// <summary>
	/// Default written on first run; otherwise replaced by the stored count.
	/// </summary>
	public static int coinCount = 4000;
	private static string coinCountStr = "coinCount";
	
	public static int gangsterCount = 2;
	public static string gangsterCountStr = "gangsterCount";
	
	public static float terroristsIntelligent = 0.5f;
	public static string terroristsIntelligentStr = "terroristsIntelligent";
	
	public static int curSelectedGun = 1;
	public static string curSelectedGunStr = "curSelectedGun";
	
	public static float sensitivityValue = 0.13f;
	public static string sensitivityValueStr = "sensitivityValue";
	
	public static int perCoinAddAttackPower = 1;
	
	public static int perCoinAddDefense = 1;
	
	public static int playerWin = 0;
	
	public static int gangsterMinCount = 0;
	public static int gangsterMaxCount = 11;
	
	public static int killGCoins = 20;
	public static int getCoinsPerPoint = 20;
	
	public static string packageName = "com.gunstrike.gs";
	
	public static string adsTimeStr = "adstime";
	/// <summary>
	/// 240 minutes, 14,400,000 ms; after that much time initData switches curAdWall.
	/// </summary>
	public static long changeAdsTime = 240 * 60 * 1000;
	
	public static int curAdWall = 2;
	public static string curAdWallStr = "curAdWall";
	
	/// <summary>
	/// 12 hours, 43,200,000 ms, between daily coin grants.
	/// </summary>
	public static long getCoinsTime = 12 * 60 * 60 * 1000;
	public static string getCoinsStr = "GetCoins";
	
	/// <summary>
	/// 10 hours in milliseconds, 36,000,000.
	/// </summary>
	public static long activationTime = 10 * 60 * 60 * 1000;
	public static string activationTimeStr = "activationTime";
	
	public static bool bActivation = false;
	public static string bActivationStr = "bActivation";
	
	public static string needCoinsActivationStr = "needCoinsActivation";
	public static int needCoinsActivation = 0;
	
	public static bool bShouZFB = false;
	
	public static bool bShowGameDesc = false;
	
	public static bool isZh = false;
	
	public static int rateCount = 0;
	public static string rateCountStr = "rateCount";
	
	/// <summary>
	/// Default texts; initLocalLanguage swaps in the En versions when isZh is false. $ and % mark
	/// where numbers go, as AddPointsByAds does with getCoinDesc.
	/// </summary>
	public static string enterNumbers = "请输入数字!";
	public static string noCoins = "金币不够，请到商城购买.";
	public static string buySuccess = "购买成功,花费了$金币.";
	
	public static string gzn = "恐怖分子智能:";
	
	public static string successPassed = "反恐精英获胜.";
	
	public static string failPass = "恐怖分子获胜.";
	
	
	public static string shopAdsGetCoinStr = "点击广告获得金币";
	
	public static string getCoinDesc = "Got $ Coins.";
	
	public static string sensitivity = "调整滑动灵敏度:";
	
	public static string getCoinsMsg = "恭喜,奖励1000金币.\r\n说明:每天打开游戏可获得1000金币.";
	
	public static string clipPrice = "$ 弹夹价格: % 金币.";
	

	public static string enterNumbersEn = "Please enter a number!";
	public static string noCoinsEn = "Coins is not enough. \r\nPlease Go to shop to buy.";
	public static string buySuccessEn = "Purchase Successfully,\r\nConsumed $ coins.";
	
	public static string gznEn = "Terrorists intelligent:";
	
	public static string successPassedEn = "Counter Strike Win.";
	
	public static string failPassEn = "Terrorists Win.";
	
	
	public static string shopAdsGetCoinStrEn = "Click Ads to get coins(one click get $ coins)";
	
	public static string getCoinDescEn = "Got $ Coins.";
	
	public static string sensitivityEn = "Adjust the sliding sensitivity:";
	
	public static string getCoinsMsgEn = "Congratulations, reward 1000 coins.\r\nDesc:Open the game every day \r\ncan get 1000 coins.";
	
	public static string clipPriceEn = "$ Clip Price: % Coins.";
	
	
	#region render tools

	
	/// <summary>
	/// Edges are inclusive: for a rect at (10, 20) sized 100 by 50, pos (110, 70) is inside.
	/// </summary>
	public static bool inRect(Vector2 pos, Rect rect)
	{
		if (pos.x >= rect.x && pos.x <= rect.x + rect.width
			&& pos.y >= rect.y && pos.y <= rect.y + rect.height)
		{
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Press state shared by every button: one texture is tracked as pressed, and only that one
	/// gets preC back when the touch leaves it.
	/// </summary>
	static bool bPressed = false;
	
	static Color preC;
	static GUITexture pressedGuiTexture;
	
	/// <summary>
	/// Highlights both textures while touchDownPosition is on the background and the foreground's
	/// object is active. Returns true when touchUpPosition lands on the background, then zeroes it
	/// so the same release is not reported again.
	/// </summary>
	public static bool hitGuiTextureBg(GUITexture guiTexturebg, GUITexture guiTexture)
	{
		
		
		if (guiTexturebg.HitTest(touchDownPosition) && guiTexture.gameObject.active)
		{
			if (!bPressed)
			{
				// The colour is saved only when a press begins, so later frames don't save the
				// changed colour.
				preC = guiTexturebg.color;
				pressedGuiTexture = guiTexturebg;
			}
			Color c = guiTexturebg.color;
			// Red, green and blue are set to 255 while pressed; alpha keeps its value.
			c.r = c.g = c.b = 255;
			
			guiTexturebg.color = c;
			guiTexture.color = c;
			bPressed = true;
		}
		else if (bPressed && pressedGuiTexture == guiTexturebg)
		{
			// Reached only when this background started the press; other buttons' tests leave it
			// untouched.
			guiTexturebg.color  = guiTexture.color = preC;
			bPressed = false;
		}
		if (guiTexturebg.HitTest(touchUpPosition) && guiTexture.gameObject.active)
		{
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Single-texture form of hitGuiTextureBg with the same press tracking and release reset.
	/// </summary>
	public static bool hitGuiTexture(GUITexture guiTexture)
	{
		
		
		if (guiTexture.HitTest(touchDownPosition) && guiTexture.gameObject.active)
		{
			if (!bPressed)
			{
				preC = guiTexture.color;
				pressedGuiTexture = guiTexture;
			}
			Color c = guiTexture.color;
			c.r = c.g = c.b = 255;
			
			guiTexture.color = c;
			bPressed = true;
		}
		else if (bPressed && pressedGuiTexture == guiTexture)
		{
			guiTexture.color  = preC;
			bPressed = false;
		}
		if (guiTexture.HitTest(touchUpPosition) && guiTexture.gameObject.active)
		{
			touchUpPosition.x = touchUpPosition.y = 0;
			return true;
		}
		return false;
	}
	#endregion

	void Start() {
		initData();
		// For Screen.width 1600, ww is 2, so xs = 154 * 2 / 125 = 2.464 and ys = 308 / 143, about
		// 2.154.
		float ww = Screen.width / 800f;
		xs = leiDaWidth * ww  / xWidth;
		
        ys = leiDaWidth * ww / yHeight;
	
	}
	
	/// <summary>
	/// Store and field change together, followed by a flush.
	/// </summary>
	public static void saveCoinCount(int cc)
	{
		PreviewLabs.PlayerPrefs.SetInt(coinCountStr, cc);
		coinCount = cc;
		FlushAllData();
	}
	
	public static void saveGunBActivate(int gunIndex, bool ba)
	{
		// Key is the gun name plus BA, matching initData.
		PreviewLabs.PlayerPrefs.SetBool(guns[gunIndex] + "BA", ba);
		gunsBActivate[gunIndex] = ba;
		FlushAllData();
	}
	
	public static void saveGunBulletsClip(int gunIndex, int gb)
	{
		// Stores the clip count under the bare gun name.
		PreviewLabs.PlayerPrefs.SetInt(guns[gunIndex], gb);
		gunsBulletsClip[gunIndex] = gb;
		FlushAllData();
	}
	
	public static void saveGangsterCount(int gc)
	{
		PreviewLabs.PlayerPrefs.SetInt(gangsterCountStr, gc);
		gangsterCount = gc;
		FlushAllData();
	}
	
	public static void saveTerroristsIntelligent(float ti)
	{
		PreviewLabs.PlayerPrefs.SetFloat(terroristsIntelligentStr, ti);
		terroristsIntelligent = ti;
		FlushAllData();
	}
	
	public static void saveCurSelectedGun(int sg)
	{
		PreviewLabs.PlayerPrefs.SetInt(curSelectedGunStr, sg);
		curSelectedGun = sg;
		FlushAllData();
	}
	public static void saveSensitivityValue(float sv)
	{
		PreviewLabs.PlayerPrefs.SetFloat(sensitivityValueStr, sv);
		sensitivityValue = sv;
		FlushAllData();
	}
	
	public static void saveAdsTime(long at)
	{
		// Writes only the store; the adsTime field is left unchanged.
		PreviewLabs.PlayerPrefs.SetLong(adsTimeStr, at);
		FlushAllData();
	}
	
	public static void saveAdsWall(int aw)
	{
		PreviewLabs.PlayerPrefs.SetInt(curAdWallStr, aw);
		curAdWall = aw;
		FlushAllData();
	}
	
	public static void saveGetCoinsTime(long gct)
	{
		// Writes only the store; no static field holds this time.
		PreviewLabs.PlayerPrefs.SetLong(getCoinsStr, gct);
		FlushAllData();
	}
	
	public static void saveRateCount(int rc)
	{
		PreviewLabs.PlayerPrefs.SetInt(rateCountStr, rc);
		rateCount = rc;
		FlushAllData();
	}
	
	public static void FlushAllData()
	{
		PreviewLabs.PlayerPrefs.Flush();
	}
	
	/// <summary>
	/// Most keys follow one pattern: if absent, the field's default is written; otherwise the field
	/// is loaded. The time checks come after loading adsTime, curAdWall and the last grant time,
	/// which they read.
	/// </summary>
	public void initData()
	{
		
		// Loops by gunsBulletsClip.Length but reads guns[i], so both arrays need equal length.
		for (int i = 0; i < gunsBulletsClip.Length; i++)
		{
			if (!PreviewLabs.PlayerPrefs.HasKey(guns[i]))
			{
				PreviewLabs.PlayerPrefs.SetInt(guns[i], gunsBulletsClip[i]);
			}
			else
			{
				gunsBulletsClip[i] = PreviewLabs.PlayerPrefs.GetInt(guns[i]);
			}
		}
		
		for (int i = 0; i < gunsBActivate.Length; i++)
		{
			if (!PreviewLabs.PlayerPrefs.HasKey(guns[i] + "BA"))
			{
				PreviewLabs.PlayerPrefs.SetBool(guns[i] + "BA", gunsBActivate[i]);
			}
			else
			{
				gunsBActivate[i] = PreviewLabs.PlayerPrefs.GetBool(guns[i] + "BA");
			}
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(coinCountStr))
		{
			PreviewLabs.PlayerPrefs.SetInt(coinCountStr, coinCount);
			// A missing coin key marks a first run, which sets bShowGameDesc.
			bShowGameDesc = true;
		}
		else
		{
			coinCount = PreviewLabs.PlayerPrefs.GetInt(coinCountStr);
			bShowGameDesc = false;
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(gangsterCountStr))
		{
			PreviewLabs.PlayerPrefs.SetInt(gangsterCountStr, gangsterCount);
		}
		else
		{
			gangsterCount = PreviewLabs.PlayerPrefs.GetInt(gangsterCountStr);
		}
		
		
		if (!PreviewLabs.PlayerPrefs.HasKey(terroristsIntelligentStr))
		{
			PreviewLabs.PlayerPrefs.SetFloat(terroristsIntelligentStr, terroristsIntelligent);
		}
		else
		{
			terroristsIntelligent = PreviewLabs.PlayerPrefs.GetFloat(terroristsIntelligentStr);
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(curSelectedGunStr))
		{
			PreviewLabs.PlayerPrefs.SetInt(curSelectedGunStr, curSelectedGun);
		}
		else
		{
			curSelectedGun = PreviewLabs.PlayerPrefs.GetInt(curSelectedGunStr);
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(sensitivityValueStr))
		{
			PreviewLabs.PlayerPrefs.SetFloat(sensitivityValueStr, sensitivityValue);
		}
		else
		{
			sensitivityValue = PreviewLabs.PlayerPrefs.GetFloat(sensitivityValueStr);
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(adsTimeStr))
		{
			adsTime = currentTimeMillis();
			saveAdsTime(adsTime);
		}
		else
		{
			adsTime = PreviewLabs.PlayerPrefs.GetLong(adsTimeStr);
		}
		
		//调整广告显示方式
		if (!PreviewLabs.PlayerPrefs.HasKey(curAdWallStr))
		{
			saveAdsWall(curAdWall);
		}
		else
		{
			curAdWall = PreviewLabs.PlayerPrefs.GetInt(curAdWallStr);
		}
		
		// After more than 240 minutes since adsTime, curAdWall flips: 2 becomes 1, any other value
		// becomes 2, and the stored time restarts.
		if (currentTimeMillis() - adsTime > changeAdsTime)
		{
			if (curAdWall == 2)
			{
				saveAdsWall(1);
			}
			else
			{
				saveAdsWall(2);
			}
			saveAdsTime(currentTimeMillis());
		}
		
		//激活时间
		if (!PreviewLabs.PlayerPrefs.HasKey(activationTimeStr))
		{
			curActivationTime = currentTimeMillis();
			PreviewLabs.PlayerPrefs.SetLong(activationTimeStr, curActivationTime);
		}
		else
		{
			curActivationTime = PreviewLabs.PlayerPrefs.GetLong(activationTimeStr);
		}
		
		
		long lastGetCoinsTime;
		if (!PreviewLabs.PlayerPrefs.HasKey(getCoinsStr))
		{
			// On first run the grant time starts now, so no daily coins are given that run.
			lastGetCoinsTime = currentTimeMillis();
			saveGetCoinsTime(currentTimeMillis());
		}
		else
		{
			lastGetCoinsTime = PreviewLabs.PlayerPrefs.GetLong(getCoinsStr);
		}
		
		
		
		//激活状态
		if (!PreviewLabs.PlayerPrefs.HasKey(bActivationStr))
		{
			PreviewLabs.PlayerPrefs.SetBool(bActivationStr, bActivation);
		}
		else
		{
			bActivation = PreviewLabs.PlayerPrefs.GetBool(bActivationStr);
		}
		
		if (!PreviewLabs.PlayerPrefs.HasKey(rateCountStr))
		{
			PreviewLabs.PlayerPrefs.SetInt(rateCountStr, rateCount);
		}
		else
		{
			rateCount = PreviewLabs.PlayerPrefs.GetInt(rateCountStr);
		}
		
		
		
		
		//验证领取每日金币
		if (currentTimeMillis() - lastGetCoinsTime > getCoinsTime)
		{
			// Reached when more than 12 hours have passed since the last grant; 1000 coins are
			// added, so 4000 becomes 5000, and the timer restarts. The language is queried here
			// because isZh is set only further down.
			if (U3dCallAndroid.isZh())
			{
				Messenger<string>.Broadcast("showMsg", getCoinsMsg);
			}
			else
			{
				Messenger<string>.Broadcast("showMsg", getCoinsMsgEn);
			}
			saveCoinCount(coinCount + 1000);
			saveGetCoinsTime(currentTimeMillis());
		}
		
		
		
		// Covers the keys written by direct Set calls above without a save method.
		FlushAllData();
		
		isZh = U3dCallAndroid.isZh();
		
		// Must follow the isZh assignment, which the swap reads.
		initLocalLanguage();
	}
	
	
	public void initLocalLanguage()
	{
		
		// Only the Chinese-to-English swap exists: when isZh is true the defaults stay, and
		// repeating the call changes nothing further.
		if (!isZh)
		{
			enterNumbers = enterNumbersEn;
			noCoins = noCoinsEn;
			buySuccess = buySuccessEn;
			
			gzn = gznEn ;
			
			successPassed = successPassedEn;
			
			failPass = failPassEn;
			
			
			shopAdsGetCoinStr = shopAdsGetCoinStrEn;
			
			getCoinDesc = getCoinDescEn;
			
			sensitivity = sensitivityEn;
			
			getCoinsMsg = getCoinsMsgEn;
			
			clipPrice = clipPriceEn;
			
			
		}
				
	}
	
	
	
	
	/// <summary>
	/// Milliseconds from the epoch in d1 to local DateTime.Now; every stored time above uses this
	/// value.
	/// </summary>
	public static long currentTimeMillis()
	{
		DateTime d1 = new DateTime(1970, 1, 1,0,0,0,0);
		DateTime d2 = DateTime.Now;
		TimeSpan ts = d2 - d1;
		return (long)ts.TotalMilliseconds;
	}
}
