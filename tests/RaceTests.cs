using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class RaceTests : Scene
{
	static Vector3 BikeAt => Find("Bike").transform.position;

	[Fact]
	public void TimeModeButtonStartsATimedRace()
	{
		Open("call Patches 1", "call ModeTime", "wait 3.1");
		Assert.Equal(1, PlayerPrefs.GetInt("Patch"));
		Assert.True(Shown("TimeText"));
		Assert.False(Shown("slider"));
		Do("wait 2");
		Assert.Equal("8", Get<Text>("TimeText").text);
	}

	[Fact]
	public void ResetAfterACrashLetsTheBikeGoOn()
	{
		Open("call modes endless", "wait 3.1", "hit Vehicles", "wait 1");
		float z = BikeAt.z;
		Do("call Reset", "call Accelerate", "wait 1");
		Assert.False(Shown("dead"));
		Assert.True(BikeAt.z > z + 1);
	}
}
