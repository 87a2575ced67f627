/*
 * Zooms the map view onto the bank pin once, on the first frame where level 1 is the current
 * level, by calling the game manager.
 */
using UnityEngine;

public class LevelPins : MonoBehaviour {
	private GameObject bankPin;
	private GameObject mallPin;
	private GameObject parkPin;
	private GameObject policeStationPin;
	
	private bool isFirtTime;
	void Start () {

		bankPin = GameObject.Find("BankPin");
		mallPin = GameObject.Find("MallPin");
		parkPin = GameObject.Find("ParkPin");
		policeStationPin = GameObject.Find("PoliceStationPin");
		isFirtTime = true;
	}
	

	void Update () {

		// isFirtTime makes the zoom fire only once per scene load.
		if(GameManager.Instance.currentLevel ==1 && isFirtTime)
		{
			GameManager.Instance.ZoomInOutModifier(bankPin,0.5f,40,1.0f,40);
			isFirtTime =false;
		}
	}
}
