/*
 * Loads a StartApp ad at start; on Escape, it quits only if the ad SDK does not handle the back
 * press.
 */
using UnityEngine;
using StartApp;

public class StartAppBackPlugin : MonoBehaviour
{
    void Start()
    {
        StartAppWrapper.loadAd();
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
		{
			if(!StartAppWrapper.onBackPressed(gameObject.name))
			{
				exit();
			}
		}
    }

    void exit()
    {
        Application.Quit();
    }

}
