/*
 * Tests that start races from the menu and drive the bike with commands. They check HUD texts, the
 * bike's position and velocity, the static run stats of PlayerMovement, and the coins that
 * MenuScript.GameOver adds to PlayerPrefs. Expected numbers come from whole 0.02 s frames, so
 * waits must be multiples of 0.02.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Scene
{
	static Vector3 BikeAt => Find("Bike").transform.position;

	static string Shows(string name) => Get<Text>(name).text;

	/// <summary>
	/// The 3.1 s wait covers the menu's delay before the race scene loads.
	/// </summary>
	static void Race(string mode, params string[] commands)
	{
		Open("call modes " + mode, "wait 3.1");
		Do(commands);
	}

	/// <summary>The game stopped, the game-over canvas up and the run's stats paid (they are read again in the frames after the stop).</summary>
	static void AssertGameOver(int before)
	{
		Assert.Equal(0, Time.timeScale);
		Assert.True(Shown("Gamecanvas"));
		// "before" is the coins saved before the run, plus any level reward: GameOver adds
		// currentlevel × 100 when a level was completed, so level one in career gives 50 + 100.
		int paid = PlayerPrefs.GetInt("coins") - before, stats = (int)(PlayerMovement.distCoin + PlayerMovement.ScrCoin + PlayerMovement.speedCoin + PlayerMovement.NearMiss);
		Assert.InRange(paid, stats - 1, stats);
	}

	[Fact]
	public void DrivingAcceleratesBrakesCoastsAndSteers()
	{
		// Two seconds of acceleration give 14 KM/H and a score of 25. Half a second after the
		// throttle is released the bike has slowed to 10 KM/H.
		Race("endless", "call Accelerate", "wait 2");
		Assert.Equal("14 KM/H", Shows("Speed"));
		Assert.Equal("25", Shows("Score"));
		Do("call NormalAcceleration", "wait 0.5");
		Assert.Equal("10 KM/H", Shows("Speed"));
		Do("call brake", "call Accelerate", "wait 2");
		Assert.Equal("1 KM/H", Shows("Speed"));
		Do("call NormalAcceleration", "tilt 0.2", "wait 1");
		// A tilt of 0.2 sets only the x axis of Input.acceleration. After 1 s the forward velocity
		// is 4 and the bike sits at x ≈ 10; the last argument checks one decimal place.
		Assert.Equal(4, Find("Bike").GetComponent<Rigidbody>().velocity.z);
		Assert.Equal(10, BikeAt.x, 1);
		Do("call Accelerate", "wait 20");
		Assert.Equal("1.1", Shows("DistText"));
	}

	[Fact]
	public void FuelRunsDownWarnsAndEndsTheRun()
	{
		Race("fuel", "call Accelerate", "wait 20");
		// After 20 s the fuel is between 20 and 30 with no alarm. Three more seconds bring the
		// warning, and five after that the run ends; the coins start at 0.
		Assert.InRange(Get<Slider>("slider").value, 20, 30);
		Assert.False(Get<AudioSource>("AlarmSound").isPlaying);
		Do("wait 3");
		Assert.Equal(true, Get<Animator>("slider").values["LowFuel"]);
		Assert.Equal(Color.red, Get<Image>("Fill").color);
		Assert.True(Get<AudioSource>("AlarmSound").isPlaying);
		Do("wait 5");
		AssertGameOver(0);
	}

	[Fact]
	public void FuelCanAdds35UpTo100()
	{
		Race("fuel", "pass Fuel", "wait 0.02");
		// A second can leaves the slider where it was. The Fuel objects created by "pass" are gone
		// from the scene afterwards.
		Assert.InRange(Get<Slider>("slider").value, 134, 135);
		Do("pass Fuel", "wait 0.02");
		Assert.InRange(Get<Slider>("slider").value, 134, 135);
		Assert.False(Engine.Objects.Exists(o => o.tag == "Fuel"));
	}

	[Fact]
	public void TimeModeCountsDownGainsTimePerCarAndEnds()
	{
		Race("time", "wait 0.02");
		Assert.Equal(Color.red, Get<Text>("TimeText").color);
		// Passing one car and waiting 1 s shows 14 s and turns the text white. It is red again
		// after 5 more seconds, and the run is over after 9 more.
		Do("pass Vehicles", "wait 1");
		Assert.Equal("14", Shows("TimeText"));
		Assert.Equal(Color.white, Get<Text>("TimeText").color);
		Do("wait 5");
		Assert.Equal(Color.red, Get<Text>("TimeText").color);
		Do("wait 9");
		AssertGameOver(0);
	}

	[Fact]
	public void TimeModeButtonStartsATimedRace()
	{
		Open("call Patches 1", "call ModeTime", "wait 3.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Patch"));
		Assert.True(Shown("TimeText"));
		Assert.False(Shown("slider"));
		Do("wait 2");
		// Time mode on Patch 1 shows 8 after 2 s.
		Assert.Equal("8", Shows("TimeText"));
	}

	[Fact]
	public void EndlessShowsDistanceOnlyAndNeverEnds()
	{
		Race("endless", "call Accelerate", "wait 40");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Shown("slider"));
		Assert.False(Shown("TimeText"));
		// 40 s of acceleration shows a distance of 4.0 and leaves timeScale at 1.
		Assert.Equal("4.0", Shows("DistText"));
	}

	[Fact]
	public void CareerLevelOneIsAFuelMissionThatPaysItsReward()
	{
		PlayerPrefs.SetInt("coins", 50);
		Open("call modes career", "call Levels 1", "wait 3.1");
		Assert.Equal("Complete 1 KM in given Fuel.", Shows("Mission"));
		Assert.True(Shown("slider"));
		Do("call Accelerate", "wait 18");
		// At 18 s the level is not yet saved; by 20 s it is, together with its reward of 100.
		Assert.Equal(0, PlayerPrefs.GetInt("levels"));
		Do("wait 2");
		Assert.Equal(1, PlayerPrefs.GetInt("levels"));
		Assert.True(Shown("LevelCompleteCanvas"));
		Assert.Equal("1", Shows("Level"));
		Assert.Equal("100", Shows("missionsetcoin"));
		AssertGameOver(50 + 100);
		// After a finished level the menu reopens on the level list with Level2 unlocked. An
		// endless race after that brings back the main panel.
		Do("load Menu", "wait 0.02");
		Assert.True(Shown("LevelList"));
		Assert.False(Shown("MainCanvas"));
		Assert.True(Get<Button>("Level2").interactable);
		Do("call modes endless", "wait 3.1", "load Menu", "wait 0.02");
		Assert.True(Shown("MainPanel"));
	}

	[Fact]
	public void CareerEvenLevelsAreTimed()
	{
		Open("call modes career", "call Levels 2", "wait 3.1");
		Assert.Equal("Complete 2 KM in Time.", Shows("Mission"));
		Assert.True(Shown("TimeText"));
		Assert.False(Shown("slider"));
		// Level 2 starts with 20 s on the timer.
		Assert.Equal("20", Shows("TimeText"));
	}

	[Fact]
	public void OvertakeScores100()
	{
		Race("endless", "pass Vehicles", "wait 0.02");
		// One overtake adds 100 to the score and 1 to NearMiss.
		Assert.Equal("100", Shows("Score"));
		Assert.Equal("set", Get<Animator>("overtake2").values["overTake2"]);
		Assert.Equal(1, PlayerMovement.NearMiss);
	}

	[Fact]
	public void CrashShowsTheScoresAndHoldsTheBike()
	{
		PlayerPrefs.SetFloat("score", 500);
		Race("endless", "call Accelerate", "wait 1", "pass Vehicles", "hit Vehicles", "wait 0.02");
		float z = BikeAt.z;
		Do("wait 1");
		// After the crash the bike's z stays the same for the next second.
		Assert.Equal(z, BikeAt.z);
		Assert.True(Shown("dead"));
		Assert.False(Shown("Rewarded_Button"));
		// The saved high score of 500 is shown beside this run's 112.
		Assert.Equal("112", Shows("ScoreToDisp"));
		Assert.Equal("500", Shows("H_ScoreToDisp"));
		Assert.Equal(1, PlayerMovement.NearMiss);
	}

	[Fact]
	public void CareerCrashForfeitsTheStats()
	{
		Open("call modes career", "call Levels 1", "wait 3.1", "call Accelerate", "wait 1", "pass Vehicles", "hit Vehicles", "wait 0.02");
		// A crash in career mode sets the score, near-miss and speed stats to 0.
		Assert.Equal(0, PlayerMovement.ScrCoin);
		Assert.Equal(0, PlayerMovement.NearMiss);
		Assert.Equal(0, PlayerMovement.speedCoin);
		Assert.Equal("0", Shows("missionset"));
	}

	[Fact]
	public void ResetAfterACrashLetsTheBikeGoOn()
	{
		Race("endless", "hit Vehicles", "wait 1");
		float z = BikeAt.z;
		// "call Reset" runs a scene script's public Reset method; it is not Engine.Reset.
		Do("call Reset", "call Accelerate", "wait 1");
		Assert.False(Shown("dead"));
		Assert.True(BikeAt.z > z + 1);
	}

	[Fact]
	public void HighScoreIsSavedWhenPassed()
	{
		PlayerPrefs.SetFloat("score", 150);
		Race("endless", "pass Vehicles", "wait 0.02");
		// 100 does not beat the saved 150, so nothing is saved. The second overtake makes 200,
		// which replaces it.
		Assert.Equal(150, PlayerPrefs.GetFloat("score"));
		Assert.Equal(100, PlayerMovement.ScrCoin);
		Do("pass Vehicles", "wait 0.02");
		Assert.Equal(200, PlayerPrefs.GetFloat("score"));
	}

	[Fact]
	public void HeadlightTogglesAndStaysOffWhenDead()
	{
		Race("endless", "call light");
		Assert.True(Shown("lightObj"));
		Do("call light");
		Assert.False(Shown("lightObj"));
		// After a crash the light stays off even when it is toggled.
		Do("hit Vehicles", "call light");
		Assert.False(Shown("lightObj"));
	}
}
