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
		Open();
		Assert.True(Get<Button>("Level3").interactable);
		Assert.False(Get<Button>("Level4").interactable);
		Assert.True(Shown("Bike3"));
		Assert.False(Shown("Bike0"));
		Assert.Equal("1234", Get<Text>("coins").text);
	}

	[Fact]
	public void BoughtMapsStayUnlockedAndTheBeachIsNotBike2()
	{
		PlayerPrefs.SetInt("coins", 60000);
		Open("call JapanUnlock", "call BeachUnlockbtn", "load Menu", "wait 0.02");
		Assert.False(Shown("japanUnlock"));
		Assert.False(Shown("BeachUnlock"));
		Do("call Garage", "call Next", "call Next");
		Assert.True(Shown("LockPanel"));
	}
}
