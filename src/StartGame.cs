/*
 * Drives the main menu scene. On Start it restores saved progress from PlayerPrefs. It then lets
 * the player cycle through and buy bikes and maps with stored coins, and switches between the
 * menu, garage, mode and level panels before loading the Stage1 scene asynchronously. Choices made
 * here are kept in static fields (mode, level, bike, patch) and PlayerPrefs keys, so they outlive
 * this menu object once the next scene loads. Most transitions show the Loading canvas first and
 * then switch panels after a five-second Invoke or a three-second coroutine wait. Wherever the
 * saved "Removeads" value is 0, the transitions also ask AdsManager for banner, interstitial or
 * native ads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartGame : MonoBehaviour {



	/// <summary>
	/// Update sets this every frame, so the button can be pressed only while PlayerMovement reports
	/// a rewarded video as loaded.
	/// </summary>
	public Button reward_Video_Button;
	private string Mode;
	/// <summary>
	/// These are static, so the chosen mode and level can still be read after this object is
	/// destroyed by the scene load.
	/// </summary>
	public static string currentMode;
	public static int currentlevel;
	bool isMusic=true;
	bool isSound=true;
	public Canvas MainCanvas;
	public Canvas GameModes;
	public Canvas Loading;
	public GameObject nocoins;
	public GameObject BGMusic;
	public GameObject japanUnlock;
	public GameObject BeachUnlock;
	public Button musicButtonOn,musicButtonOff;
	public Button SoundButtonOn,SoundButtonOff;
	public Image settingMenu;
	public Image helpImg;
	/// <summary>
	/// Patches sets this, and ModeFuel, ModeTime and ModeTraffic each save it under the "Patch"
	/// key.
	/// </summary>
	public static int Patch=0;
	bool loadScene;
	/// <summary>
	/// Start clears this and SetBoolForVideo sets it; being static, it survives scene changes.
	/// </summary>
	public static bool main_Menu_Reward;


	[SerializeField]
	int scene;
	public static bool setting=false;
	public static bool ishelp=false;

	public Text coins;
	public GameObject LevelsToUnlock;
	/// <summary>
	/// This array is indexed by CurrentBike, which wraps over 0 to 3, so it needs at least four
	/// entries.
	/// </summary>
	public GameObject[] Bikes;
	public static int CurrentBike;
	public GameObject Platform;
	public GameObject Lock;
	public GameObject _Garage;

	private void Start()
	{

		main_Menu_Reward = false;
		// Enables level buttons 0 through the saved "levels" value inclusive. With no save GetInt
		// returns 0, so only the first button opens. LevelsToUnlock must have more children than
		// that value.
		for (int i = 0; i <= PlayerPrefs.GetInt("levels") ; i++)
		{
			LevelsToUnlock.transform.GetChild(i).GetComponent<Button>().interactable = true;
		}
		// Shows the saved bike; a missing key gives bike 0.
		Bikes[PlayerPrefs.GetInt("bike")].SetActive (true);
		CurrentBike = PlayerPrefs.GetInt ("bike");

		// Keeps the menu running at normal speed even if a previous scene changed Time.timeScale.
		Time.timeScale = 1;
		nocoins.SetActive (false);
		// A bought map stays unlocked.
		if (PlayerPrefs.GetInt ("unlock") == 1) {
			japanUnlock.SetActive (false);
		}
		if (PlayerPrefs.GetInt ("unlockBeach") == 1) {
			BeachUnlock.SetActive (false);
		}
		// Sound and music are saved as on at every start, matching isMusic and isSound, which also
		// start true.
		PlayerPrefs.SetInt ("SOUND", 1);
		PlayerPrefs.SetInt ("MUSIC", 1);
		helpImg.gameObject.SetActive (false);
		settingMenu.gameObject.SetActive (false);
		ishelp = false;
		setting = false;


		MainCanvas.gameObject.SetActive (true);
		GameModes.gameObject.SetActive (false);
		Loading.gameObject.SetActive (false);
		coins.text = PlayerPrefs.GetInt ("coins").ToString("F0");

		// After a finished level the main menu is skipped and the level list opens straight away
		// with a top banner. Otherwise the large native ad is requested and the banner hidden.
		if (MenuScript.isLevelComplete)
		{
			
			helpImg.gameObject.SetActive (false);
			settingMenu.gameObject.SetActive (false);
			MainCanvas.gameObject.SetActive (false);
			GameModes.gameObject.SetActive (false);
			Loading.gameObject.SetActive (false);
			LevelsToUnlock.transform.parent.gameObject.SetActive(true);
			if (PlayerPrefs.GetInt("Removeads") == 0)
			{
				
				AdsManager.Instance.ShowBannerAtTop();

			}
		}

		else {
			if (PlayerPrefs.GetInt("Removeads") == 0)
			{

				AdsManager.Instance.nativeaddLarge();

			}
		}
		if  (!MenuScript.isLevelComplete)
		{
			AdsManager.Instance.HideBanner();
		}


	}

	/// <summary>
	/// Steps to the next bike, wrapping 3 back to 0, shows only that model and saves it as "bike"
	/// even if it is still locked. The price label is the index times 5000, so bike 2 shows "10000
	/// $", which matches what PurchasBike charges. The lock overlay (Lock's parent) is hidden for
	/// bike 0 and for any bike whose "unlockN" key is 1, and shown otherwise.
	/// </summary>
	public void Next()
	{
		CurrentBike++;
		if (CurrentBike > 3)
		{
			CurrentBike = 0;
		}
		foreach (GameObject Bike in Bikes)
		{
			Bike.SetActive(false);
		}
		Bikes[CurrentBike].SetActive(true);
		PlayerPrefs.SetInt("bike", CurrentBike);

		int unlockCost = (CurrentBike) * 5000;
		Lock.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = unlockCost.ToString() + " $";

		if (CurrentBike == 0) {
			Lock.transform.parent.gameObject.SetActive(false);
		}

		if (PlayerPrefs.GetInt("unlock1")==1) {
			if(CurrentBike==1)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==1)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
		if (PlayerPrefs.GetInt("unlock2")==1) {
			if(CurrentBike==2)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==2)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
		if (PlayerPrefs.GetInt("unlock3")==1) {
			if(CurrentBike==3)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==3)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Works like Next but steps backward, wrapping 0 round to 3.
	/// </summary>
	public void Previous()
	{
		CurrentBike--;
		if (CurrentBike < 0)
		{
			CurrentBike = 3;
		}
		foreach (GameObject Bike in Bikes)
		{
			Bike.SetActive(false);
		}
		Bikes[CurrentBike].SetActive(true);
		PlayerPrefs.SetInt("bike", CurrentBike);


		int unlockCost = (CurrentBike) * 5000;
		Lock.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = unlockCost.ToString() + " $";

		if (CurrentBike == 0) {
			Lock.transform.parent.gameObject.SetActive(false);
		}

		if (PlayerPrefs.GetInt("unlock1")==1) {
			if(CurrentBike==1)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==1)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
		if (PlayerPrefs.GetInt("unlock2")==1) {
			if(CurrentBike==2)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==2)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
		if (PlayerPrefs.GetInt("unlock3")==1) {
			if(CurrentBike==3)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		else {
			if(CurrentBike==3)
			{
				Lock.transform.parent.gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Swaps MainCanvas child 0 for child 1, the garage view, and hides the lock overlay if the
	/// current bike is owned. It never shows the overlay, so an unowned bike keeps whatever overlay
	/// state it already had.
	/// </summary>
	public void Garage()
	{
		MainCanvas.transform.GetChild (0).gameObject.SetActive (false);
		MainCanvas.transform.GetChild (1).gameObject.SetActive (true);
		if (CurrentBike == 0) {
			Lock.transform.parent.gameObject.SetActive(false);
		}
		if (PlayerPrefs.GetInt("unlock1")==1) {
			if(CurrentBike==1)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		if (PlayerPrefs.GetInt("unlock2")==1) {
			if(CurrentBike==2)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}
		if (PlayerPrefs.GetInt("unlock3")==1) {
			if(CurrentBike==3)
			{
				Lock.transform.parent.gameObject.SetActive(false);
			}
		}



		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
		}

		AdsManager.Instance.Nativealargedestroy();




	}
	/// <summary>
	/// Reverses Garage: it returns to child 0, requests the large native ad again and hides the
	/// banner.
	/// </summary>
	public void GarageSelect()
	{
		MainCanvas.transform.GetChild (1).gameObject.SetActive (false);
		MainCanvas.transform.GetChild (0).gameObject.SetActive (true);

		if (PlayerPrefs.GetInt("Removeads") == 0)
		{

			AdsManager.Instance.nativeaddLarge();

		}

		AdsManager.Instance.HideBanner();

	}

	/// <summary>
	/// Shows Loading now and switches to the mode panel five seconds later through PlayToGameMode,
	/// which also removes the middle native ad requested here.
	/// </summary>
	public void Play()
	{
		Invoke ("PlayToGameMode", 5);
		Loading.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddLargeMiddle();
		}

		AdsManager.Instance.Nativealargedestroy();



	}
	void PlayToGameMode()
	{

		Loading.gameObject.SetActive (false);
		MainCanvas.gameObject.SetActive (false);
		GameModes.gameObject.SetActive (true);

		AdsManager.Instance.NativealargedestroyMiddle();

	}
	/// <summary>
	/// Only sets the static index; it does not change the shown model, the prefs or the lock
	/// overlay.
	/// </summary>
	public void BikeSelection(int bikenum)
	{
		CurrentBike = bikenum;
	}
	/// <summary>
	/// "career" opens the level list and leaves loading to Levels. Any other mode hides the menu
	/// panels and starts loading Stage1 at once.
	/// </summary>
	public void modes(string mode)
	{
		currentMode = mode;

		if (currentMode == "career") {
			
			MainCanvas.transform.GetChild (1).gameObject.SetActive (false);
			MainCanvas.transform.GetChild (0).gameObject.SetActive (false);
			GameModes.gameObject.SetActive (false);
			// Uses the root, so the whole hierarchy holding the level buttons is toggled, and the
			// parent, which Stageback hides.
			LevelsToUnlock.transform.root.gameObject.SetActive (true);
			LevelsToUnlock.transform.parent.gameObject.SetActive (true);

		} else
		{
			MainCanvas.transform.GetChild (1).gameObject.SetActive (false);
			MainCanvas.transform.GetChild (0).gameObject.SetActive (false);
			LevelsToUnlock.transform.root.gameObject.SetActive (false);
			GameModes.gameObject.SetActive (false);
			_Garage.SetActive (false);
			StartCoroutine (Game_Start ());


			if (PlayerPrefs.GetInt("Removeads") == 0)
			{
				AdsManager.Instance.ShowBannerAtTop();
				AdsManager.Instance.ShowInterstitial();
				AdsManager.Instance.nativeaddLargeMiddle();
			}
		}


	}
	public void Patches(int PatchNum)
	{

		Patch=PatchNum;
	}
	/// <summary>
	/// Stores the chosen level in the static field before Game_Start loads Stage1.
	/// </summary>
	public void Levels(int levelNum)
	{
		currentlevel = levelNum;
		Loading.gameObject.SetActive (true);
		LevelsToUnlock.transform.root.gameObject.SetActive (false);
		_Garage.SetActive (false);
		StartCoroutine (Game_Start ());

		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddLargeMiddle();
		}
	}
	/// <summary>
	/// ModeFuel, ModeTime and ModeTraffic differ only in the mode string. Each saves it to "mode"
	/// along with the current Patch before loading.
	/// </summary>
	public void ModeFuel()
	{
		Mode = "fuel";
		PlayerPrefs.SetString("mode", Mode);
		currentMode = Mode;
		PlayerPrefs.SetInt("Patch",Patch);
		StartCoroutine (Game_Start ());

		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddLargeMiddle();
		}

	}
	public void ModeTime()
	{
		Mode = "time";
		PlayerPrefs.SetString("mode", Mode);
		currentMode = Mode;
		PlayerPrefs.SetInt("Patch",Patch);
		StartCoroutine (Game_Start ());

		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddLargeMiddle();
		}

	}
	public void ModeTraffic()
	{
		Mode = "traffic";
		PlayerPrefs.SetString("mode", Mode);
		currentMode = Mode;
		PlayerPrefs.SetInt("Patch",Patch);
		StartCoroutine (Game_Start ());

		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
			AdsManager.Instance.nativeaddLargeMiddle();
		}

	}
	/// <summary>
	/// Shows Loading, waits three seconds, then loads Stage1 asynchronously, yielding one frame at
	/// a time until the operation reports done.
	/// </summary>
	IEnumerator Game_Start()
	{
		Loading.gameObject.SetActive (true);
		yield return new WaitForSeconds (3f);
		AsyncOperation async = Application.LoadLevelAsync ("Stage1");
		while (!async.isDone)
		{
			yield return null;
		}

	}

	/// <summary>
	/// Opens the store page in the system browser or store app.
	/// </summary>
	public void MoreGame()
	{
		Application.OpenURL("https://play.google.com/store/apps/developer?id=Example%20Apps&hl=en");
	}
	public void Rate()
	{
		Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.citytraffic.bike.racing");
	}
	/// <summary>
	/// Goes back from the level list: after five seconds of loading, StageBackLoading returns to
	/// the mode panel.
	/// </summary>
	public void Stageback()
	{
		Invoke ("StageBackLoading", 5);
		Loading.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			AdsManager.Instance.nativeaddLargeMiddle();
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
		}
	}
	void StageBackLoading()
	{
		MainCanvas.gameObject.SetActive (false);
		GameModes.gameObject.SetActive (true);
		Loading.gameObject.SetActive (false);
		LevelsToUnlock.transform.parent.gameObject.SetActive(false);
		LevelsToUnlock.transform.parent.gameObject.SetActive(false);
		AdsManager.Instance.NativealargedestroyMiddle();

		AdsManager.Instance.HideBanner();
	}
	/// <summary>
	/// Goes back from the mode panel to the main menu after the same five-second loading delay.
	/// </summary>
	public void Modeback()
	{
		Invoke ("ModeBackLoading", 5);
		Loading.gameObject.SetActive (true);
		if (PlayerPrefs.GetInt("Removeads") == 0)
		{
			
			AdsManager.Instance.nativeaddLargeMiddle();
			AdsManager.Instance.ShowBannerAtTop();
			AdsManager.Instance.ShowInterstitial();
		}
	}
	void ModeBackLoading()
	{
		MainCanvas.gameObject.SetActive (true);
		MainCanvas.transform.GetChild (0).gameObject.SetActive (true);
		GameModes.gameObject.SetActive (false);
		Loading.gameObject.SetActive (false);

		AdsManager.Instance.NativealargedestroyMiddle();


		AdsManager.Instance.HideBanner();
	}
	/// <summary>
	/// Flips the static flag and shows the settings panel to match it.
	/// </summary>
	public void Setting()
	{
		setting=!setting;
		if (setting) {
			settingMenu.gameObject.SetActive (true);
		} else {
			settingMenu.gameObject.SetActive (false);
		}
	}
	/// <summary>
	/// Each call flips isMusic and saves "MUSIC" as 1 or 0. It also toggles the background music
	/// object and swaps which of the on and off buttons is visible.
	/// </summary>
	public void Music()
	{
		isMusic=!isMusic;
		if (isMusic) {
			PlayerPrefs.SetInt ("MUSIC", 1);
			BGMusic.gameObject.SetActive (true);
			musicButtonOn.gameObject.SetActive (true);
			musicButtonOff.gameObject.SetActive (false);
		} else {
			PlayerPrefs.SetInt ("MUSIC", 0);
			BGMusic.gameObject.SetActive (false);
			musicButtonOn.gameObject.SetActive (false);
			musicButtonOff.gameObject.SetActive (true);
		}
	}
	/// <summary>
	/// Flips isSound, saves "SOUND" as 1 or 0 and swaps the on and off buttons.
	/// </summary>
	public void Sound()
	{
		isSound=!isSound;
		if (isSound) {
			PlayerPrefs.SetInt ("SOUND", 1);
			BGMusic.gameObject.SetActive (true);
			SoundButtonOn.gameObject.SetActive (true);
			SoundButtonOff.gameObject.SetActive (false);
		} else {
			PlayerPrefs.SetInt ("SOUND", 0);
			SoundButtonOn.gameObject.SetActive (false);
			SoundButtonOff.gameObject.SetActive (true);
		}
	}
	public void help()
	{
		ishelp=!ishelp;
		if (ishelp) {
			helpImg.gameObject.SetActive (true);

		} else {
			helpImg.gameObject.SetActive (false);

		}

	}

	/// <summary>
	/// Buys the map for 10000 coins. With 12000 saved, coins drop to 2000 and "unlock" becomes 1,
	/// which Start reads; with less, the no-coins popup opens. The coin label is refreshed either
	/// way.
	/// </summary>
	public void JapanUnlock()
	{
		if (PlayerPrefs.GetInt ("coins") >= 10000) {
			PlayerPrefs.SetInt ("coins",PlayerPrefs.GetInt("coins")-10000);
			PlayerPrefs.SetInt ("unlock", 1);
			japanUnlock.SetActive (false);
		} else {
			nocoins.SetActive (true);
		}
		coins.text = PlayerPrefs.GetInt ("coins").ToString("F0");
	}

	/// <summary>
	/// Follows the JapanUnlock flow at 50000 coins and saves "unlockBeach".
	/// </summary>
	public void BeachUnlockbtn()
	{
		if (PlayerPrefs.GetInt ("coins") >= 50000) {
			PlayerPrefs.SetInt ("coins",PlayerPrefs.GetInt("coins")-50000);
			PlayerPrefs.SetInt ("unlockBeach", 1);
			BeachUnlock.SetActive (false);
		} else {
			nocoins.SetActive (true);
		}
		coins.text = PlayerPrefs.GetInt ("coins").ToString("F0");
	}
	public void close()
	{
		nocoins.SetActive (false);
	}

	/// <summary>
	/// Charges 5000, 10000 or 15000 coins for bikes 1 to 3 and sets "unlock1" to "unlock3" to
	/// match. Bike 0 matches no branch, so nothing is charged and only the coin label is refreshed.
	/// </summary>
	public void PurchasBike()
	{
		if (CurrentBike == 1)
		{
			if (PlayerPrefs.GetInt("coins") >= 5000)
			{
				PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 5000);
				PlayerPrefs.SetInt("unlock1", 1);

				Lock.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				nocoins.SetActive(true);
			}

		}

		else if (CurrentBike == 2)
		{

			if (PlayerPrefs.GetInt("coins") >= 10000)
			{
				PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 10000);
				PlayerPrefs.SetInt("unlock2", 1);

				Lock.transform.parent.gameObject.SetActive(false);

			}
			else
			{
				nocoins.SetActive(true);
			}

		}

		else if (CurrentBike == 3)
		{
			if (PlayerPrefs.GetInt("coins") >= 15000)
			{
				PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins") - 15000);
				PlayerPrefs.SetInt("unlock3", 1);

				Lock.transform.parent.gameObject.SetActive(false);
			}
			else
			{
				nocoins.SetActive(true);
			}

		}
		coins.text = PlayerPrefs.GetInt("coins").ToString();
	}

	public void SetBoolForVideo()
	{
		main_Menu_Reward = true;
	}

	/// <summary>
	/// Turns the display platform one degree about Y each frame, so its speed follows the frame
	/// rate. It also logs the rewarded-video flag and mirrors it onto the reward button.
	/// </summary>
	void Update()
	{




		Platform.transform.eulerAngles += new Vector3(0, 1, 0);
		print (PlayerMovement._rewarded_Video_Loaded_Bool);


   		reward_Video_Button.interactable=PlayerMovement._rewarded_Video_Loaded_Bool;
	}
}
