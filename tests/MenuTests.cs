/*
 * Tests that build the menu, drive it with host-style commands (call, wait, key, load) and then
 * check which named objects are shown, what is saved in PlayerPrefs and what AdsManager records.
 * Each test seeds saved values first, because they are read when the menu opens.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Scene
{
	[Fact]
	public void OpensWithTheSavedProgress()
	{
		PlayerPrefs.SetInt("levels", 2);
		PlayerPrefs.SetInt("bike", 3);
		PlayerPrefs.SetInt("coins", 1234);
		PlayerPrefs.SetInt("SOUND", 0);
		Open();
		Assert.True(Get<Button>("Level3").interactable);
		Assert.False(Get<Button>("Level4").interactable);
		Assert.True(Shown("Bike3"));
		Assert.False(Shown("Bike0"));
		Assert.Equal("1234", Get<Text>("coins").text);
		// A saved SOUND of 0 reads back as 1, and a MUSIC key that was never set reads as 1 once
		// the menu is open.
		Assert.Equal(1, PlayerPrefs.GetInt("SOUND"));
		Assert.Equal(1, PlayerPrefs.GetInt("MUSIC"));
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("LevelList"));
		Assert.True(AdsManager.Instance.nativeLarge);
		Assert.False(AdsManager.Instance.banner);
	}

	[Fact]
	public void GarageBrowsesTheBikesWithWrapAndLocks()
	{
		Open("call Garage");
		Assert.True(Shown("GaragePanel"));
		Assert.False(Shown("MainPanel"));
		Do("call Next");
		// From bike 0, one Next shows Bike1 at 5000. Two Previous steps then go 1 → 0 → 3,
		// wrapping to 3 at 15000.
		Assert.Equal("5000 $", Get<Text>("Cost").text);
		Assert.True(Shown("LockPanel"));
		Assert.True(Shown("Bike1"));
		Do("call Previous", "call Previous");
		Assert.Equal("15000 $", Get<Text>("Cost").text);
		Assert.True(Shown("Bike3"));
		Assert.False(Shown("Bike0"));
		// Next from 3 wraps to bike 0, which is unlocked, so it is saved and the lock panel hides.
		Do("call Next");
		Assert.Equal(0, PlayerPrefs.GetInt("bike"));
		Assert.False(Shown("LockPanel"));
		// BikeSelection receives the int 2, and Next moves the choice to 3, which GarageSelect
		// keeps.
		Do("call BikeSelection 2", "call Next", "call GarageSelect");
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("GaragePanel"));
		Assert.Equal(3, PlayerPrefs.GetInt("bike"));
	}

	[Fact]
	public void BuyingABikeNeedsItsPrice()
	{
		PlayerPrefs.SetInt("coins", 6000);
		Open("call Garage", "call Next", "call PurchasBike");
		// 6000 − 5000 leaves 1000. Buying the next bike with 1000 fails, shows "nocoins" and keeps
		// the coins at 1000.
		Assert.Equal("1000", Get<Text>("coins").text);
		Assert.False(Shown("LockPanel"));
		Do("call Next", "call Previous");
		Assert.False(Shown("LockPanel"));
		Do("call Next", "call PurchasBike");
		Assert.True(Shown("nocoins"));
		Assert.True(Shown("LockPanel"));
		Assert.Equal(1000, PlayerPrefs.GetInt("coins"));
		Do("call close", "call JapanUnlock");
		Assert.True(Shown("nocoins"));
		Assert.True(Shown("japanUnlock"));
		Do("call close");
		Assert.False(Shown("nocoins"));
	}

	[Fact]
	public void BoughtMapsStayUnlockedAndTheBeachIsNotBike2()
	{
		PlayerPrefs.SetInt("coins", 60000);
		// Reloading the menu and running one frame, in which Start runs, checks that both map
		// purchases are still in effect.
		Open("call JapanUnlock", "call BeachUnlockbtn", "load Menu", "wait 0.02");
		Assert.False(Shown("japanUnlock"));
		Assert.False(Shown("BeachUnlock"));
		Do("call Garage", "call Next", "call Next");
		Assert.True(Shown("LockPanel"));
	}

	[Fact]
	public void PlayAndModebackChangeScreenAfterFiveSeconds()
	{
		// Engine time adds up in decimal, so 245 frames plus 5 more come to exactly 5 s; the
		// screen changes only on the last frame.
		Open("call Play", "wait 4.9");
		Assert.True(Shown("Loading"));
		Do("wait 0.1");
		Assert.True(Shown("GameModes"));
		Assert.False(Shown("MainCanvas"));
		Assert.False(Shown("Loading"));
		Do("call Modeback", "wait 5");
		Assert.True(Shown("MainPanel"));
		Assert.False(Shown("GameModes"));
	}

	[Fact]
	public void CareerOpensTheLevelsAndOtherModesLoadTheRace()
	{
		Open("call modes career");
		Assert.True(Shown("LevelList"));
		Assert.False(Shown("MainPanel"));
		// The race replaces the menu between 2.9 s and 3.1 s.
		Do("call modes endless", "wait 2.9");
		Assert.True(Shown("Loading"));
		Do("wait 0.2");
		Assert.True(Shown("Bike"));
		Assert.Equal("endless", StartGame.currentMode);
	}

	[Fact]
	public void StagebackReturnsToTheModesAfterFiveSeconds()
	{
		Open("call Play", "wait 5", "call modes career", "call Stageback", "wait 5");
		Assert.True(Shown("GameModes"));
		Assert.False(Shown("LevelList"));
		Do("call modes career");
		Assert.True(Shown("LevelList"));
	}

	[Fact]
	public void ModeButtonsSaveTheModeAndPatch()
	{
		Open("call Patches 2", "call ModeFuel", "wait 3.1");
		Assert.Equal(2, PlayerPrefs.GetInt("Patch"));
		Assert.True(Shown("slider"));
		Assert.False(Shown("TimeText"));
		Do("load Menu", "wait 0.02", "call ModeTraffic", "wait 3.1");
		Assert.Equal("traffic", StartGame.currentMode);
		Assert.False(Shown("slider"));
		Assert.False(Shown("TimeText"));
	}

	[Fact]
	public void SettingsToggle()
	{
		Open("call Setting", "call help");
		Assert.True(Shown("settingMenu"));
		Assert.True(Shown("helpImg"));
		Do("call Setting", "call help", "call Music");
		Assert.False(Shown("settingMenu"));
		Assert.False(Shown("helpImg"));
		Assert.False(Shown("BGMusic"));
		Assert.True(Shown("musicButtonOff"));
		Assert.Equal(0, PlayerPrefs.GetInt("MUSIC"));
		Do("call Sound");
		Assert.True(Shown("SoundButtonOff"));
		Do("call Sound");
		Assert.True(Shown("BGMusic"));
		Do("call Sound", "call modes endless", "wait 3.1");
		// Sound switched off in the menu shows up in the race as a paused AudioListener.
		Assert.True(AudioListener.pause);
	}

	[Fact]
	public void MoreGameAndRateOpenTheStore()
	{
		var output = new StringWriter();
		// The store addresses are printed by Application.OpenURL on standard output, which is
		// captured here.
		Console.SetOut(output);
		Open("call MoreGame", "call Rate");
		Assert.Contains("open https://play.google.com/store/apps/developer?id=", output.ToString());
		Assert.Contains("open https://play.google.com/store/apps/details?id=", output.ToString());
	}

	[Fact]
	public void RewardButtonFollowsTheRewardedVideo()
	{
		Open();
		Assert.False(Get<Button>("reward_Video_Button").interactable);
		// The static flag is set directly, and one frame passes before the button method is
		// called.
		PlayerMovement._rewarded_Video_Loaded_Bool = true;
		Do("wait 0.02", "call SetBoolForVideo");
		Assert.True(Get<Button>("reward_Video_Button").interactable);
		Assert.True(StartGame.main_Menu_Reward);
	}

	[Fact]
	public void BackKeyShowsTheAdThenQuits()
	{
		// The first Escape does not quit; the second one does.
		Open("key Escape");
		Assert.False(Engine.Quit);
		Do("key Escape");
		Assert.True(Engine.Quit);
	}
}
