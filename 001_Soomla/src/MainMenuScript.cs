/*
 * Runs the main menu: startup dialogs, mode, weather and track selection, store purchases and
 * outbound links. isMainMenuEnable blocks the menu buttons while a dialog is open. Dialogs are
 * either toggled with SetActive or slid by iTween. Purchases go through Soomla goods by index,
 * with goods[0] for ad removal and goods[1] for the cold track. Unlocks are stored as PlayerPrefsX
 * flags.
 */
using UnityEngine;
using System;

public class MainMenuScript : MonoBehaviour {
	private GameObject helpScreen;
	public GameObject ExitDialog;
	private bool isMainMenuEnable;
	private GameObject RateUs;
	
	public GameObject rate_us;
	private GameObject ModeSelect;

	public GameObject TrackSelect2;
	public GameObject ModeSelect2;

	private bool isFirstTime;
	public GameObject lockImg;
	// Use this for initialization
	void Start () {

		helpScreen = GameObject.Find("HelpScreen");
		ModeSelect = GameObject.Find("ModeSelect");
		helpScreen.SetActive(false);
		RateUs = GameObject.Find("RateUs"); 
		
		isMainMenuEnable = true;
		 
		ExitDialog.SetActive(false);
		RateUs.SetActive(false);
		
		// A visit counter: the rating dialog shows when the counter reaches a multiple of 7, such
		// as on the 7th or 14th visit.
		int ratingDialog = PlayerPrefs.GetInt("rating_dialog",0);
		
		ratingDialog++;
		PlayerPrefs.SetInt("rating_dialog",ratingDialog);
		
		if(PlayerPrefs.GetInt("rating_dialog",0)%7 == 0)
		{
			RateUs.SetActive(true);
			isMainMenuEnable = false;
		}
		
		// The update notice slides to the local origin only once. After that the flag is stored as
		// true.
		if(!PlayerPrefsX.GetBool("new_update"))
		{
			
			animateDialog(GameObject.Find("NewUpdate"),Vector3.zero);
			isMainMenuEnable = false;
			PlayerPrefsX.SetBool("new_update", true);
		}
		if(PlayerPrefsX.GetBool("pcs_unlock_cold_track"))
		{
			lockImg.SetActive (false);
		}
		
		// Ads are shown only until the remove-ads flag has been saved.
		if(!PlayerPrefsX.GetBool("pcs_unlock_remove_ads"))
		{
			GSSdk.Instance.ShowSequence(0);
			GSSdk.Instance.ShowBanner();
		}
		GameObject.Find("RestoreBtn").SetActive(false);
		
		GSSdk.Instance.LogScreen("Main Menu Screen");
	}
	
	// Update is called once per frame
	void Update () {
		// Forces landscape orientation on every frame.
		Screen.orientation = ScreenOrientation.Landscape;
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape))
		{
			ExitDialog.SetActive(true);
			isMainMenuEnable = false;
		}

		// The lock object is hidden once per scene, after the cold-track flag becomes true.
		if(PlayerPrefsX.GetBool("pcs_unlock_cold_track") && !isFirstTime)
		{
			
			isFirstTime = true;
			if(GameObject.Find("lock") != null)
			{
				GameObject.Find("lock").SetActive(false);
			}
		}
	}
	
	public void RaceBtnUp()
	{

		if(isMainMenuEnable)
		{
			ModeSelect2.SetActive(true);
			isMainMenuEnable = false;
		}
	}

	public void SelectMode(int mode)
		{
			GameManager.Instance.selectedMode = mode;
			// Slides the mode panel 8 units down and out of view, and brings the track panel to
			// the local origin.
			animateDialog(ModeSelect,new Vector3 (0.0f,-8.0f, 0.0f));
			animateDialog(GameObject.Find("TrackSelect"),Vector3.zero);
		}

	public void SelectFreeMode()
	{
		GameManager.Instance.selectedMode = 1;
		ModeSelect2.SetActive(false);
		TrackSelect2.SetActive(true);
	}
	
	public void SelectCareerMode()
	{
		GameManager.Instance.selectedMode = 2;
		ModeSelect2.SetActive(false);
		TrackSelect2.SetActive(true);
	}

	public void CrossBtnSelectMode()
	{
		ModeSelect2.SetActive(false);
		isMainMenuEnable = true;
	}

	public void CrossBtnTrackSelect()
	{
		TrackSelect2.SetActive(false);
		isMainMenuEnable = true;
	}

	public void HideUpdateScreen()
	{
		animateDialog(GameObject.Find("NewUpdate"),new Vector3 (0.0f,8.0f, 0.0f));
		isMainMenuEnable = true;
	}



	public void SelectWeather(int track)
		{
			GameManager.Instance.selectedWeather = track;
			Debug.Log("Selected Weather " +GameManager.Instance.selectedWeather);
			 // Weather 2 always loads scene 1. Any other value needs the cold-track unlock, or
			 // else it starts the purchase of goods[1].
			 if(GameManager.Instance.selectedWeather == 2)
			{
				Application.LoadLevel(1);
				
			}
			else if(PlayerPrefsX.GetBool("pcs_unlock_cold_track"))
			{
				ModeSelect.SetActive(false);
				Application.LoadLevel(1);
			}
			else
			{
				Debug.Log("11");
				Soomla.Store.StoreInventory.BuyItem(Soomla.SoomlaTest.goods[1].ItemId);
			}
		}

	public void SelectSimpleWeather()
	{
		// Weather is fixed at 2, so only the first branch runs.
		GameManager.Instance.selectedWeather = 2;
		Debug.Log("Selected Weather " +GameManager.Instance.selectedWeather);
		if(GameManager.Instance.selectedWeather == 2)
		{
			Application.LoadLevel(1);
			
		}
		else if(PlayerPrefsX.GetBool("pcs_unlock_cold_track"))
		{
			ModeSelect.SetActive(false);
			Application.LoadLevel(1);
		}
		else
		{
			Debug.Log("11");
			Soomla.Store.StoreInventory.BuyItem(Soomla.SoomlaTest.goods[1].ItemId);
		}
	}

	public void SelectColdWeather()
	{
		// Weather 1 is the locked choice and loads scene 1 only after unlocking.
		GameManager.Instance.selectedWeather = 1;
		Debug.Log("Selected Weather " +GameManager.Instance.selectedWeather);
		if(GameManager.Instance.selectedWeather == 2)
		{
			Application.LoadLevel(1);
			
		}
		else if(PlayerPrefsX.GetBool("pcs_unlock_cold_track"))
		{
			Application.LoadLevel(1);
		}
		else
		{
			Debug.Log("11");
			Soomla.Store.StoreInventory.BuyItem(Soomla.SoomlaTest.goods[1].ItemId);
		}
	}
	
	public void HelpBtnUp()
	{
		if(isMainMenuEnable)
		{
			helpScreen.SetActive(true);
		}
		isMainMenuEnable=false;
	}
	
	public void HideHelpScreen()
	{
		helpScreen.SetActive(false);
		isMainMenuEnable = true;
	}
	public void YesButtonUp()
	{
		Application.Quit();
	}
	public void NoButtonUp()
	{
		ExitDialog.SetActive(false);
		RateUs.SetActive(false);
		isMainMenuEnable =true;
	}

	public void SendEmail()
		{
			isMainMenuEnable =true;
			RateUs.SetActive(false);
	
			string email = GSSdk.Instance.supportEmail;
			var subject = MyEscapeURL("Feeback");
			var body = MyEscapeURL("");
				
			Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}
		
	string MyEscapeURL (string url)
	{
		// EscapeURL encodes spaces as '+', which mail clients would show as is, so they are
		// rewritten as %20.
		return WWW.EscapeURL(url).Replace("+","%20");
	}	
	public void RateUsNewBtn()
		{
			rate_us.SetActive(true);
		}

		public void RateUsBtn()
		{
			isMainMenuEnable =true;
			RateUs.SetActive(false);
			
			// Stores the current local time as text under "RatingDate".
			PlayerPrefs.SetString("RatingDate", DateTime.Now.ToString());
			Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.police.car.simulator");
		}
		
		public void MoreFunBtn()
		{
			Application.OpenURL("https://play.google.com/store/apps/dev?id=DEVELOPER_ID");
		}

		public void RemoveAdsUp()
		{
			if(isMainMenuEnable)
			{
			}
			// The purchase starts here, and SoomlaFoo's market-purchase handler finishes it by
			// matching purchaseIDs[0].
			Soomla.Store.StoreInventory.BuyItem(Soomla.SoomlaTest.goods[0].ItemId);
		}

	public void remove_ads()
	{
		// Because of the flag check, repeated calls change nothing after the first.
		if(!PlayerPrefsX.GetBool("pcs_unlock_remove_ads"))
		{
			GSSdk.Instance.HideBanner();
			PlayerPrefsX.SetBool("pcs_unlock_remove_ads", true);
		}
	}
	public void unlock_cold_track()
	{
		if(!PlayerPrefsX.GetBool("pcs_unlock_cold_track"))
		{
			PlayerPrefsX.SetBool("pcs_unlock_cold_track", true);
			GameObject.Find("lock").SetActive (false);
		}
	}

		public void hideModeSelect()
		{
			animateDialog(ModeSelect,new Vector3 (0.0f,-8.0f, 0.0f));
			isMainMenuEnable = true;
		}

		public void hideTrackSelect()
		{
			animateDialog(GameObject.Find("TrackSelect"),new Vector3 (0.0f,-8.0f, 0.0f));
			isMainMenuEnable = true;
		}

	private void animateDialog(GameObject gameObj, Vector3 points)
	{
		// Moves to the given local position over 0.5 s with quartic ease-in-out.
		iTween.MoveTo(gameObj, iTween.Hash("position",points,"islocal",true,"easeType",iTween.EaseType.easeInOutQuart,"time",.5f));
	}



	public void RestoreBtnUp()
		{
			Soomla.Store.SoomlaStore.RestoreTransactions();
		}

}
