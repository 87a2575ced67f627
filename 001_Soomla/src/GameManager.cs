/*
 * Holds the game state that every scene reads and writes (level, mode, weather, camera, box count,
 * status flags), kept in one object that is made on first use and survives scene loads. It also
 * runs one pulsing coroutine per map pin, tracked in zoomingPins so that a pin already pulsing is
 * not started twice.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameManager : MonoBehaviour {
	private static GameManager instance;

	public int currentLevel;
	public int selectedMode;
	public int selectedWeather;
	public int currentCamera;
	public int numBoxes;
	public bool countingStatus;
	public bool pauseStatus;
	public bool gameoverStatus;
	public bool startTimer;
	public bool isTheifCaught;
	public string gameStatus;

	private List<GameObject> zoomingPins = new List<GameObject>();

	// Kept across scene loads
	public static GameManager Instance
	{
		get
		{
			if(instance == null)
			{
				instance = new GameObject("GameManager").AddComponent<GameManager>();
				DontDestroyOnLoad(instance.gameObject);
			}
			return instance;
		}
	}

	// Makes a map pin pulse between minScale and maxScale times its own scale while it is shown, then gives it back its scale
	public void ZoomInOutModifier(GameObject pin, float minScale, float shrinkSpeed, float maxScale, float growSpeed)
	{
		// A pin already pulsing is ignored, so calling this every frame starts only one coroutine
		// per pin.
		if(!zoomingPins.Contains(pin))
		{
			zoomingPins.Add(pin);
			StartCoroutine(ZoomInOut(pin, minScale, shrinkSpeed, maxScale, growSpeed));
		}
	}

	IEnumerator ZoomInOut(GameObject pin, float minScale, float shrinkSpeed, float maxScale, float growSpeed)
	{
		Vector3 pinScale = pin.transform.localScale;
		// Starts at maxScale and shrinks first; speeds are hundredths of scale per second, so
		// shrinkSpeed 50 changes the scale by 0.5 each second.
		float scale = maxScale;
		bool shrinking = true;
		while(pin != null && pin.activeInHierarchy)
		{
			if(shrinking)
				scale -= shrinkSpeed / 100 * Time.deltaTime;
			else
				scale += growSpeed / 100 * Time.deltaTime;

			if(scale <= minScale)
				shrinking = false;
			else if(scale >= maxScale)
				shrinking = true;

			pin.transform.localScale = pinScale * scale;
			yield return null;
		}
		// A destroyed pin is only dropped from the list; a hidden one also gets its first scale
		// back, and can be pulsed again later.
		if(pin != null)
			pin.transform.localScale = pinScale;
		zoomingPins.Remove(pin);
	}
}
