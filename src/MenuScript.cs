using UnityEngine;

/// <summary>
/// Ends a run on the race camera: stops the game, shows the game-over canvas and pays the run's
/// coins, with the level reward when a level was just finished.
/// </summary>
public class MenuScript : MonoBehaviour {

	public static bool isLevelComplete;
	public Canvas Gamecanvas;

	void Start () {
		// Only a level finished in this run reopens the menu on the level list.
		isLevelComplete = false;
	}

	public void GameOver () {
		// The stop ends the fixed steps that call this, so a run pays once.
		Time.timeScale = 0;
		Gamecanvas.gameObject.SetActive (true);
		int runCoins = (int)(PlayerMovement.distCoin + PlayerMovement.ScrCoin + PlayerMovement.speedCoin + PlayerMovement.NearMiss);
		if (isLevelComplete) {
			runCoins += StartGame.currentlevel * 100;
		}
		PlayerPrefs.SetInt ("coins", PlayerPrefs.GetInt ("coins") + runCoins);
	}
}
