/*
 * Builds the track selection screen: it locks tracks 1 to 8 above the saved "trackcounter" with an
 * overlay sprite and loads the chosen track's scene based on the selected weather.
 */
using UnityEngine;

public class SelectionScript : MonoBehaviour {
	GameObject progressDialog;
	public tk2dSpriteCollectionData collection;
	private int trackCounter;
	// Use this for initialization
	void Start () {

		progressDialog = GameObject.Find("ProgressDialog");

		trackCounter = PlayerPrefs.GetInt("trackcounter" , 1);
		progressDialog.SetActive(false);
		// For example, with a trackcounter of 3, tracks 4 to 8 each get a level_lock sprite placed
		// at the track's x and y, with z set to 0 and sorting order 10.
		for(int i = 1;i <= 8;i++)
		{
			if(i > trackCounter)
			{
				GameObject gameObj = new GameObject("level_lock");
				tk2dSprite tk2dspr = gameObj.AddComponent<tk2dSprite>();
				tk2dspr.Collection = collection;
				tk2dspr.transform.parent = GameObject.Find("Track"+i).transform;
				tk2dspr.SetSprite(tk2dspr.Collection.GetSpriteIdByName("level_lock"));
				tk2dspr.transform.localScale = new Vector3(1,1,0.0f);
				tk2dspr.transform.position = new Vector3(GameObject.Find("Track"+i).transform.position.x,GameObject.Find("Track"+i).transform.position.y,0.0f);
				tk2dspr.SortingOrder = 10;
			}
		}
		
		if(!PlayerPrefsX.GetBool("pcs_unlock_remove_ads"))
		{
			GSSdk.Instance.ShowSequence(1);
		}

		GSSdk.Instance.LogScreen("Selection Screen");
	}
	
	
	public void SelectTrack(int trackNum)
	{
		Debug.Log("Selected Track =" +trackNum);
		// Taps on locked tracks are ignored. Weather 1 loads scene 2, and any other weather loads
		// scene 3.
		if(trackNum <= PlayerPrefs.GetInt("trackcounter" , 1))
		{
			progressDialog.SetActive(true);
			GameManager.Instance.currentLevel = trackNum;
			if(GameManager.Instance.selectedWeather == 1)
			{
				Application.LoadLevel(2);
			}
			else
			{
				Application.LoadLevel(3);
			}
		}
	}
	
	public void BackButton()
	{
		Application.LoadLevel(0);
	}
}
