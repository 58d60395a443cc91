/*
 * Drives Game through the scene that Example.buildScene makes, with a fresh scene and first frame
 * per test. The tests cover the refused package check, the radar marker, gun swaps, the timed
 * restart after a win or loss, spawning and coins from ads. Timing is counted in frames of
 * Host.frameTime through Example.wait.
 */
using System;
using UnityEngine;
using Xunit;

public class GameTests : Fresh
{
	/// <summary>
	/// The example's scene after its first frame, with the player looked up by Game.Update.
	/// </summary>
	static Game start()
	{
		Game game = Example.buildScene();
		firstFrame();
		return game;
	}
	
	static void assertNear(Vector3 expected, Vector3 actual)
	{
		// Three decimals, since positions and angles pass through quaternion math.
		Assert.Equal(expected.x, actual.x, 3);
		Assert.Equal(expected.y, actual.y, 3);
		Assert.Equal(expected.z, actual.z, 3);
	}
	
	[Fact]
	public void packageCheckRefusesSoGameRegistersNothing()
	{
		GameData.gameState = GameState.GAMEMENU;
		int ads = AndroidJavaObject.adsAsked;
		start();
		// The Android stub returns null for the package name, and the test expects the check to
		// refuse. So this broadcast and seven seconds of frames must change nothing.
		Messenger.Broadcast("PassLevel");
		Example.wait(7);
		Assert.Empty(heard);
		Assert.Equal(ads, AndroidJavaObject.adsAsked);
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
	}
	
	[Fact]
	public void radarMarkerFollowsThePlayer()
	{
		Game game = start();
		Game.player.position = new Vector3(-40, 0, -60);
		Host.frame();
		assertNear(Game.player.position, game.transform.position);
		// With the player at x -40, z -60, x is 40 × 1.232 − 400 = −350.72 and y is 240 − 60 ×
		// 154/143 ≈ 175.38.
		Assert.Equal(40 * 1.232f - 400, game.leiDaDianGuiTexture.pixelInset.x, 3);
		Assert.Equal(240 - 60 * 154f / 143f, game.leiDaDianGuiTexture.pixelInset.y, 3);
	}
	
	[Fact]
	public void weaponSwapReplacesThePlayerLevelWithTheNewGun()
	{
		Game game = start();
		GameData.gunBullets[7] = 0;
		GameData.gunsBulletsClip[7] = 5;
		Transform old = Game.player;
		old.position = new Vector3(3, 0, 4);
		// Pitch 30 and yaw 45; the swap keeps only the yaw.
		Game.playerController.eulerAngles = new Vector3(30, 45, 0);
		
		game.switchWeapon(7);
		Host.frame();
		GameObject swapped = GameObject.Find("_Player");
		Assert.False(old);
		Assert.Same(swapped.transform, Game.player);
		Assert.Same(swapped.GetComponent<Player>().playerController.transform, Game.playerController);
		assertNear(new Vector3(3, 0, 4), swapped.transform.position);
		assertNear(new Vector3(0, 45, 0), Game.playerController.eulerAngles);
		Assert.Equal(7, GameData.curSelectedGun);
		Assert.Equal(1.3f, Player.ShootingInterval);
		// Gun 7 had 0 bullets and 5 clips; the swap refills it to 8.
		Assert.Equal(8, GameData.gunBullets[7]);
		
		// 9 is GUNS.NULL: the player becomes _PlayerFail and the selected gun stays 7.
		game.switchWeapon(9);
		Assert.Equal("_PlayerFail", Game.player.gameObject.name);
		Assert.False(GameObject.Find("_Player"));
		Assert.Equal(7, GameData.curSelectedGun);
	}
	
	[Fact]
	public void winRestartsTheRoundOnlyAfterSixSeconds()
	{
		Game game = start();
		game.switchWeapon(7);
		// Values the restart must put back.
		Player.ShootingInterval = 0;
		Player.lifeValue = 20;
		Gangster.curFindingOrFightingGCount = 3;
		GameData.gameState = GameState.GAMEMENU;
		int ads = AndroidJavaObject.adsAsked;
		
		game.PassLevel();
		Assert.Equal(new[] { "Counter Strike Win." }, heard);
		Assert.Equal(ads + 1, AndroidJavaObject.adsAsked);
		// PassLevel was called at Time.time 0.125. The 47 frames here reach 6.0 and leave the menu
		// state, and the next frame, at 6.125, six seconds on, brings the restart.
		Example.wait(6 - Host.frameTime);
		Assert.Equal(GameState.GAMEMENU, GameData.gameState);
		
		Host.frame();
		Assert.Equal(GameState.GAMEPLAY, GameData.gameState);
		Assert.Equal("makeGangsters", heard[^1]);
		Assert.Empty(GameObject.FindGameObjectsWithTag("Gangsters"));
		Assert.Empty(GameObject.FindGameObjectsWithTag("GangstersDeath"));
		Assert.Equal("_Player", Game.player.gameObject.name);
		Assert.Equal(1.3f, Player.ShootingInterval);
		Assert.Equal(100f, Player.lifeValue);
		Assert.Equal(0, Gangster.curFindingOrFightingGCount);
		Assert.Contains(GameObject.FindGameObjectsWithTag("PlayerPos"), p => p.transform.position.Equals(Game.player.position));
	}
	
	[Fact]
	public void failSendsThePoliceAheadAndRestartsAsNormalPlayer()
	{
		Game game = start();
		Game.player.position = new Vector3(2, 0, 2);
		Game.playerController.eulerAngles = new Vector3(0, 90, 0);
		game.switchWeapon(9);
		int ads = AndroidJavaObject.adsAsked;
		
		game.failLevel();
		Assert.Equal(new[] { "Terrorists Win.", "PlayerdDie" }, heard);
		Assert.Equal(ads + 1, AndroidJavaObject.adsAsked);
		GameObject[] police = GameObject.FindGameObjectsWithTag("Police");
		Assert.Single(police);
		// The police stand 1.5 beyond (2, 0, 2) along +x, the way yaw 90 faces.
		assertNear(new Vector3(3.5f, 0, 2), police[0].transform.position);
		
		Example.wait(6);
		Assert.Equal("_Player", Game.player.gameObject.name);
		Assert.Equal(GameState.GAMEPLAY, GameData.gameState);
	}
	
	[Fact]
	public void spawnTakesPlaceAndFacingOfASpawn()
	{
		start().setPlayerPosition();
		GameObject spawn = Array.Find(GameObject.FindGameObjectsWithTag("PlayerPos"), p => p.transform.position.Equals(Game.player.position));
		Assert.NotNull(spawn);
		Assert.Equal(spawn.transform.eulerAngles.y, Game.player.eulerAngles.y, 3);
	}
	
	[Fact]
	public void coinsFromAdsAreAddedAndSavedWhenTheyAreANumber()
	{
		Game game = start();
		GameData.saveCoinCount(100);
		// Text that is not a number adds nothing and sends no message.
		game.AddPointsByAds("abc");
		Assert.Equal(100, GameData.coinCount);
		Assert.Empty(heard);
		
		game.AddPointsByAds("50");
		Assert.Equal(150, GameData.coinCount);
		Assert.Equal(150, PreviewLabs.PlayerPrefs.GetInt("coinCount"));
		Assert.Equal(new[] { "Got 50 Coins." }, heard);
	}
}
