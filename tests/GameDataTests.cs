/*
 * Checks GameData's launch and save logic against the file-backed PlayerPrefs. The tests cover
 * defaults written on first start, settings read back, and the ad wall and daily coin bonus
 * decided from saved times. They also cover texts chosen by UI culture, radar scales and touch
 * buttons. Fresh gives each test its own temporary folder, and relaunch carries only the save file
 * forward, so a later start proves what was flushed, not what stayed in static fields.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class GameDataTests : Fresh
{
	/// <summary>
	/// Milliseconds, the unit of currentTimeMillis and of the saved times.
	/// </summary>
	const long minute = 60 * 1000;
	
	[Fact]
	public void firstStartWritesDefaultsAndLaterStartLoadsThem()
	{
		// Set before any save exists, so the first start writes them to the file as defaults.
		GameData.coinCount = 4000;
		GameData.gangsterCount = 2;
		startGameData();
		Assert.True(GameData.bShowGameDesc);
		Assert.Contains("coinCount\t4000", File.ReadAllLines(Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt")));
		
		// Changed in memory but not saved; the relaunch must replace them with the saved 4000 and
		// 2.
		GameData.coinCount = 1;
		GameData.gangsterCount = 9;
		relaunch();
		Assert.False(GameData.bShowGameDesc);
		Assert.Equal(4000, GameData.coinCount);
		Assert.Equal(2, GameData.gangsterCount);
	}
	
	[Fact]
	public void adWallSwitchesOnlyWhenItsTimeIsOver()
	{
		startGameData();
		GameData.saveAdsWall(2);
		// At 241 minutes ago, the wall moves from 2 to 1 and the saved time is reset to now, which
		// the range check confirms; the next 241 moves it back to 2.
		GameData.saveAdsTime(GameData.currentTimeMillis() - 241 * minute);
		relaunch();
		Assert.Equal(1, GameData.curAdWall);
		Assert.InRange(GameData.currentTimeMillis() - PreviewLabs.PlayerPrefs.GetLong(GameData.adsTimeStr), 0, minute);
		
		GameData.saveAdsTime(GameData.currentTimeMillis() - 241 * minute);
		relaunch();
		Assert.Equal(2, GameData.curAdWall);
		
		// At 239 minutes the wall stays 2, so the limit lies between 239 and 241 minutes.
		GameData.saveAdsTime(GameData.currentTimeMillis() - 239 * minute);
		relaunch();
		Assert.Equal(2, GameData.curAdWall);
	}
	
	[Fact]
	public void dailyBonusComesAfterTwelveHours()
	{
		startGameData();
		GameData.saveCoinCount(100);
		// At 721 minutes, more than twelve hours, 1000 coins are added to 100 and saved, and the
		// English message is sent. The saved time is reset, so the next relaunch adds nothing.
		GameData.saveGetCoinsTime(GameData.currentTimeMillis() - 721 * minute);
		relaunch();
		Assert.Equal(1100, GameData.coinCount);
		Assert.Equal(1100, PreviewLabs.PlayerPrefs.GetInt("coinCount"));
		Assert.Equal(new[] { GameData.getCoinsMsgEn }, heard);
		
		heard.Clear();
		relaunch();
		Assert.Equal(1100, GameData.coinCount);
		Assert.Empty(heard);
	}
	
	[Fact]
	public void textsFollowTheMachineLanguage()
	{
		// A Chinese text that the Chinese start must keep, while the French start must swap in the
		// English ones.
		GameData.failPass = "恐怖分子获胜.";
		startGameData("zh-CN");
		Assert.True(GameData.isZh);
		Assert.Equal("恐怖分子获胜.", GameData.failPass);
		
		startGameData("fr-FR");
		Assert.False(GameData.isZh);
		Assert.Equal("Terrorists Win.", GameData.failPass);
		Assert.Equal("Counter Strike Win.", GameData.successPassed);
	}
	
	[Fact]
	public void savedSettingsAreReadBackOnTheNextStart()
	{
		startGameData();
		GameData.saveCoinCount(123);
		GameData.saveGunBActivate(3, true);
		GameData.saveGunBulletsClip(3, 7);
		GameData.saveGangsterCount(5);
		GameData.saveTerroristsIntelligent(0.8f);
		GameData.saveCurSelectedGun(4);
		GameData.saveSensitivityValue(0.2f);
		GameData.saveAdsTime(GameData.currentTimeMillis() - minute);
		GameData.saveAdsWall(1);
		// A saved time of 42 is long past, so the bonus is due and the coins become 123 + 1000.
		GameData.saveGetCoinsTime(42);
		GameData.saveRateCount(3);
		GameData.gunsBActivate[3] = false;
		GameData.gunsBulletsClip[3] = 0;
		GameData.coinCount = GameData.gangsterCount = GameData.curSelectedGun = GameData.curAdWall = GameData.rateCount = 0;
		GameData.terroristsIntelligent = GameData.sensitivityValue = 0;
		relaunch();
		Assert.Equal(123 + 1000, GameData.coinCount);
		Assert.True(GameData.gunsBActivate[3]);
		Assert.Equal(7, GameData.gunsBulletsClip[3]);
		Assert.Equal(5, GameData.gangsterCount);
		Assert.Equal(0.8f, GameData.terroristsIntelligent);
		Assert.Equal(4, GameData.curSelectedGun);
		Assert.Equal(0.2f, GameData.sensitivityValue);
		Assert.Equal(1, GameData.curAdWall);
		Assert.Equal(3, GameData.rateCount);
	}
	
	[Fact]
	public void radarScalesFollowTheScreenWidth()
	{
		Screen.width = 1600;
		startGameData();
		// 1600 is twice the 800 used elsewhere: xs becomes 2 × 1.232 and ys 2 × 154/143, so both
		// scales follow the width.
		Assert.Equal(2.464f, GameData.xs, 4);
		Assert.Equal(308f / 143f, GameData.ys, 4);
	}
	
	[Fact]
	public void touchButtonTintsWhilePressedAndFiresOncePerRelease()
	{
		Host.newScene();
		GUITexture button = new GameObject("button").AddComponent<GUITexture>();
		button.pixelInset = new Rect(10, 10, 100, 50);
		Color grey = button.color;
		GameData.touchUpPosition = new Vector2(0, 0);
		
		// Pressed at (50, 30), inside 10–110 by 10–60, this gives no hit yet, only the red tint. A
		// second call on the same release below gives false.
		GameData.touchDownPosition = new Vector2(50, 30);
		Assert.False(GameData.hitGuiTexture(button));
		Assert.Equal(255f, button.color.r);
		
		GameData.touchUpPosition = new Vector2(50, 30);
		Assert.True(GameData.hitGuiTexture(button));
		Assert.False(GameData.hitGuiTexture(button));
		
		GameData.touchDownPosition = new Vector2(500, 300);
		Assert.False(GameData.hitGuiTexture(button));
		Assert.Equal(grey, button.color);
	}
	
	[Fact]
	public void touchButtonWithBackgroundTintsBothAndFiresOnTheBackground()
	{
		Host.newScene();
		GUITexture background = new GameObject("background").AddComponent<GUITexture>();
		GUITexture icon = new GameObject("icon").AddComponent<GUITexture>();
		background.pixelInset = new Rect(10, 10, 100, 50);
		Color grey = background.color;
		
		GameData.touchDownPosition = new Vector2(60, 30);
		GameData.touchUpPosition = new Vector2(60, 30);
		Assert.True(GameData.hitGuiTextureBg(background, icon));
		Assert.Equal(255f, background.color.g);
		Assert.Equal(255f, icon.color.g);
		Assert.False(GameData.hitGuiTextureBg(background, icon));
		
		GameData.touchDownPosition = new Vector2(0, 0);
		GameData.hitGuiTextureBg(background, icon);
		Assert.Equal(grey, background.color);
		Assert.Equal(grey, icon.color);
	}
	
	[Fact]
	public void inRectCountsEdgesAsInside()
	{
		Rect r = new Rect(10, 10, 100, 50);
		// Points on the top edge (y 60) and the right edge (x 110) count as inside; 110.5 is out.
		Assert.True(GameData.inRect(new Vector2(10, 60), r));
		Assert.True(GameData.inRect(new Vector2(110, 10), r));
		Assert.False(GameData.inRect(new Vector2(110.5f, 10), r));
	}
}
