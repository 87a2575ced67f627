/*
 * Runs one level of a driving game. It turns on-screen button presses into accelerate, brake and
 * drive flags, runs a fuel countdown, checks whether both wheels sit inside target areas, and
 * shows the pause, game-over and win dialogs. Start resets the shared GameManager flags and calls
 * NotificationEnabler. In mode 1, NotificationEnabler starts play at once; otherwise it shows the
 * level's mission panel, and play starts when MissionStatmentCrossBtn is pressed. In mode 2,
 * Update runs the fuel timer and CheckTaskCompletion, which needs the "CurrentLevel" area first
 * and then the "Police" area before gameWin. Most state is on GameManager.Instance, and
 * isGamePaused and showDialog read it.
 */
using UnityEngine;
using System.Collections;

public class Controlls : MonoBehaviour {
	
	/// <summary>
	/// Each drive flag is changed by its button handler only while isGamePaused is false, and all
	/// three are reset in Start.
	/// </summary>
	public bool isAccelEnabled;
	public bool isBreakEnabled;
	public bool isDriveEnabled;
		
	/// <summary>
	/// SetCurrentCamera toggles between the two entries, so index 0 and index 1 must each carry a
	/// Camera component.
	/// </summary>
	public GameObject [] cameraArray;
	public GameObject dashBoard;

	//Final window variables
	private GameObject dialogBox;

	private GameObject gameOverText;
	private GameObject winText;
	private GameObject pauseText;
	private GameObject nextLevelBtn;
	private GameObject resumeBtnObj;
	private GameObject gameStop;
	//For task and timer
	private GameObject frontWheel;
	private GameObject rareWheel;
	private GameObject helpDialog1;
	private GameObject helpScreen;
	private GameObject level;
	private GameObject timerObject;
	/// <summary>
	/// Level time at which counting last started; Update measures the fuel timer from here.
	/// </summary>
	private float initialTime;
	/// <summary>
	/// Seconds of fuel left. It starts at 30 so that Update's game-over check (below 1) can't fire
	/// before the first real computation.
	/// </summary>
	private float timerTime;
	private float lapTime;
	private float seconds;
	private float fraction;
	/// <summary>
	/// Makes sure the low-fuel sound starts only once per level.
	/// </summary>
	private bool isFuelReserve;


	//Final dialog box in a level
	public GameObject rareCam;
	public GameObject winMenu;
	public GameObject gameoverMenu;
	public GameObject pauseMenu;
	public GameObject nxtLvlBtn;
	public GameObject dialogeBox2;

	//Mission Statement
	public GameObject [] instructions;
	public GameObject currMissionStatment;
	public void Start () {
		// Undoes stopEnvironment, which sets time to zero and pauses audio.
		Time.timeScale = 1;
		isAccelEnabled = false;
		isBreakEnabled = false;
		isDriveEnabled = true;

		AudioListener.pause = false;

		// SetCurrentCamera raises this to 2, which is even, so camera 0 is used. This only happens
		// if GameManager's pause and gameover flags are still false here, because they are reset
		// further down.
		GameManager.Instance.currentCamera = 1;
		SetCurrentCamera();
		GameManager.Instance.numBoxes = 0;
		
		dashBoard = GameObject.Find("DashBoard");
		frontWheel = GameObject.Find("WheelFR");
		rareWheel = GameObject.Find("WheelRL");
		helpDialog1 = GameObject.Find("HelpDialog1");

		timerObject = GameObject.Find("TimerTxt");
		level = GameObject.Find("Level");
		// Kept hidden until CheckTaskCompletion sees the first target reached.
		level.SetActive(false);
		
		lapTime = 180.0f;
		timerTime = 30.00f;
		isFuelReserve = false;
		dashBoard.transform.localPosition = new Vector3(-8.5f,0,6f);
		
		levelMapIndicator();

	GameManager.Instance.countingStatus = false;
	// pauseStatus stays true, which blocks every input handler until play is started.
	GameManager.Instance.pauseStatus = true;
	GameManager.Instance.gameoverStatus = false;
	GameManager.Instance.startTimer = false;
	GameManager.Instance.isTheifCaught = false;
		
		NotificationEnabler();
	}
	
	/// <summary>
	/// Mode 1 hides the level object and all eight "LevelPre" panels and starts play at once. Other
	/// modes hide every panel except the current level's and show that one as the mission
	/// statement.
	/// </summary>
	public void NotificationEnabler() {
		// Canvas.Find is used for the panels because Transform.Find also reaches inactive
		// children, while GameObject.Find returns only active objects.
		Transform canvas = GameObject.Find("Canvas").transform;
		if (GameManager.Instance.selectedMode == 1) {
			// GameObject.Find returns null for an inactive object, so the object is hidden only if
			// it is currently active.
			if(GameObject.Find("Level"+GameManager.Instance.currentLevel) != null)
				GameObject.Find("Level"+GameManager.Instance.currentLevel).SetActive(false);
			canvas.Find("LevelPre1").gameObject.SetActive(false);
			canvas.Find("LevelPre2").gameObject.SetActive(false);
			canvas.Find("LevelPre3").gameObject.SetActive(false);
			canvas.Find("LevelPre4").gameObject.SetActive(false);
			canvas.Find("LevelPre5").gameObject.SetActive(false);
			canvas.Find("LevelPre6").gameObject.SetActive(false);
			canvas.Find("LevelPre7").gameObject.SetActive(false);
			canvas.Find("LevelPre8").gameObject.SetActive(false);

			
	// Counting is measured from now rather than from scene load, so time spent before this point
	// does not use up fuel.
	initialTime = Time.timeSinceLevelLoad;
    	GameManager.Instance.countingStatus = true;
    	GameManager.Instance.pauseStatus = false;
    	GameManager.Instance.gameoverStatus = false;
    	GameManager.Instance.startTimer = true;
    	GameObject.Find("Car").SendMessage("isGameStarted", true);
    	StartCoroutine(turnOffInstruction());
		}
		else {
			// For example, currentLevel 3 hides every panel except "LevelPre3".
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre1")canvas.Find("LevelPre1").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre2")canvas.Find("LevelPre2").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre3")canvas.Find("LevelPre3").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre4")canvas.Find("LevelPre4").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre5")canvas.Find("LevelPre5").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre6")canvas.Find("LevelPre6").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre7")canvas.Find("LevelPre7").gameObject.SetActive(false);
			if("LevelPre"+GameManager.Instance.currentLevel != "LevelPre8")canvas.Find("LevelPre8").gameObject.SetActive(false);

			GameObject curr=canvas.Find("LevelPre"+GameManager.Instance.currentLevel).gameObject;
			ShowMissionStatment(curr);
		}
	}
	
	/// <summary>
	/// Only levels 1 and 2 get this. The instructions appear after 3.5 s and are hidden 5 s later.
	/// WaitForSeconds uses scaled time, so a time scale of zero holds it.
	/// </summary>
	public IEnumerator turnOffInstruction() {
		if (GameManager.Instance.currentLevel<3) {
			yield return new WaitForSeconds(3.5f);
			for(int i=0;i<instructions.Length;i++)
				instructions[i].SetActive(true);

			yield return new WaitForSeconds(5.0f);
			for(int i=0;i<instructions.Length;i++)
				instructions[i].SetActive(false);
		}
	}
	
	/// <summary>
	/// The panel is remembered so MissionStatmentCrossBtn can hide it later.
	/// </summary>
	public void ShowMissionStatment(GameObject curr) {
		curr.SetActive(true);
		currMissionStatment = curr;
	}
	
	/// <summary>
	/// Expects currMissionStatment to hold the panel set by ShowMissionStatment. It then runs the
	/// same start sequence as mode 1.
	/// </summary>
	public void MissionStatmentCrossBtn() {
		currMissionStatment.SetActive(false);

		initialTime = Time.timeSinceLevelLoad;
    	GameManager.Instance.countingStatus = true;
    	GameManager.Instance.pauseStatus = false;
    	GameManager.Instance.gameoverStatus = false;
    	GameManager.Instance.startTimer = true;
    	GameObject.Find("Car").SendMessage("isGameStarted", true);
    	StartCoroutine(turnOffInstruction());
	}
	// Update is called once per frame
	public void Update () {
		// A new CheckTaskCompletion coroutine is started on every frame in mode 2.
		if (GameManager.Instance.selectedMode==2) {
			StartCoroutine(CheckTaskCompletion());
		}
		
		// gameOver clears countingStatus, so this branch runs only once.
		if(timerTime<1 && GameManager.Instance.countingStatus) {//Level over
			gameOver();
			GameObject.Find("FuelSound").audio.Stop();
		} else if (GameManager.Instance.startTimer && !GameManager.Instance.pauseStatus && GameManager.Instance.selectedMode==2) {
			// This is the distance from 180 s. Example: 50 s after initialTime, |50 − 180| = 130 s
			// left.
			timerTime = Mathf.Abs(Time.timeSinceLevelLoad - initialTime - lapTime);
			// The gauge angle follows the seconds left, from −180° when full towards 0° when
			// empty.
			GameObject.Find("FuelGuage").transform.localRotation = Quaternion.Euler(0,0,-timerTime);
			
			// Below 30 s the fuel sound starts. isFuelReserve stops it from being restarted on
			// each frame.
			if(timerTime<30.0f && !isFuelReserve) {//Fuel reserve
				isFuelReserve = true;
 				GameObject.Find("FuelSound").audio.Play();
			}
		}
	}
	
	/*Buttons & Sounds*/
	public void pauseButton() {
		// The toggle is reached only when pauseStatus is false, so it always sets pauseStatus to
		// true.
		if(isGamePaused() == false) {
			GameManager.Instance.pauseStatus = !GameManager.Instance.pauseStatus;
			pauseGame();
		}
	}
	
	public void AccelDown(){
		if(isGamePaused() == false)
			isAccelEnabled = true;
	}
	
	public void AccelUp(){
		if(isGamePaused() == false)
			isAccelEnabled = false;
	}
	
	public void BreakDown(){
		if(isGamePaused() == false)
			isBreakEnabled = true;
	}
	
	public void BreakUp(){
		if(isGamePaused() == false)
			isBreakEnabled = false;
	}
	/// <summary>
	/// Flips the drive direction and bounces the "Nob" object up (y 0.28) for drive or down (y
	/// −0.53) otherwise, over 0.5 s.
	/// </summary>
	public void DriveForward(){
		if(isGamePaused() == false) {
			isDriveEnabled = !isDriveEnabled;
			if(isDriveEnabled)
				iTween.MoveTo(GameObject.Find("Nob"),iTween.Hash("position",new Vector3(3.38f,0.28f,6.916002f), "islocal",true, "easeType", iTween.EaseType.easeOutBounce,"time", 0.5f ));
			else
				iTween.MoveTo(GameObject.Find("Nob"),iTween.Hash("position",new Vector3(3.38f,-0.53f,6.916002f), "islocal",true, "easeType", iTween.EaseType.easeOutBounce,"time", 0.5f ));
		}
	}
	
	/// <summary>
	/// Each call advances the counter. An even value uses camera 0 and hides rareCam; an odd value
	/// uses camera 1 and shows rareCam.
	/// </summary>
	public void SetCurrentCamera() {
		if(isGamePaused() == false) {
			GameManager.Instance.currentCamera++;
			
			if(GameManager.Instance.currentCamera % 2 == 0){
				cameraArray[0].camera.enabled = true;
				cameraArray[1].camera.enabled = false;
				rareCam.SetActive(false);
			}
			else if(GameManager.Instance.currentCamera % 2 == 1) {
				cameraArray[0].camera.enabled = false;
				cameraArray[1].camera.enabled = true;
				rareCam.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Unlike the other handlers, this one skips the pause check and the knob animation.
	/// </summary>
	public void DriveBack(){
		isDriveEnabled = false;

	}
	/// <summary>
	/// The check has two stages and tests both wheel positions against each collider's axis-aligned
	/// bounds. Reaching "CurrentLevel" sets isTheifCaught and shows the level. Reaching "Police"
	/// after that ends the level with a win.
	/// </summary>
	public IEnumerator CheckTaskCompletion() {
		Vector3 frontWheel = this.frontWheel.transform.position;
		Vector3 rareWheel = this.rareWheel.transform.position;
		
		if(!GameManager.Instance.isTheifCaught && GameManager.Instance.countingStatus) {
			if (GameObject.Find("CurrentLevel").collider.bounds.Contains(frontWheel) && GameObject.Find("CurrentLevel").collider.bounds.Contains(rareWheel)) {
				StartCoroutine(showNotification(GameObject.Find("Busted")));
				GameManager.Instance.isTheifCaught = true;
				level.SetActive(true);
				// This Find only succeeds while that "Level" object is still active.
				GameObject.Find("Level" + GameManager.Instance.currentLevel).SetActive(false);
				levelMapIndicator();
			}
		}
		else if(GameManager.Instance.isTheifCaught && GameManager.Instance.countingStatus) {
			if (GameObject.Find("Police").collider.bounds.Contains(frontWheel) && GameObject.Find("Police").collider.bounds.Contains(rareWheel)) {
				// The flags are cleared before the yields. Coroutines started on later frames then
				// match neither branch, so gameWin runs once.
				GameManager.Instance.isTheifCaught = false;
				GameManager.Instance.startTimer = false;
				GameManager.Instance.gameoverStatus = true;
				GameManager.Instance.countingStatus = false;
				
				iTween.MoveTo(GameObject.Find("Complete"),iTween.Hash("position",new Vector3(0,0,6f), "islocal",true, "easeType", iTween.EaseType.easeOutBounce,"time", 0.5f ));
				yield return new WaitForSeconds(2.0f);
				iTween.MoveTo(GameObject.Find("Complete"),iTween.Hash("position",new Vector3(0,9f,6f), "islocal",true, "easeType", iTween.EaseType.linear,"time", 0.5f, "onComplete" , "gameWin123", "oncompletetarget" ,gameObject));
				yield return new WaitForSeconds(1.0f);
			 	 // gameWin runs 3 s after the second target is reached.
			 	 gameWin();	
			}
		}
	}
	/// <summary>
	/// Every input handler is gated on this, and it is true while paused or once the game is over.
	/// </summary>
	public bool isGamePaused(){
		return GameManager.Instance.pauseStatus || GameManager.Instance.gameoverStatus;
	}
	
	/*Notfications and Dialog boxes*/
	public IEnumerator loadBoxes(int num) {
		Debug.Log("Box number "+num);
	GameObject.Find("Box"+num).SetActive(false);
	GameManager.Instance.numBoxes = GameManager.Instance.numBoxes + 1;
	GameObject.Find("BoxSound").audio.Play();	
	if(GameManager.Instance.numBoxes == 3) {
		GameManager.Instance.numBoxes = 0;
		animateDialog(GameObject.Find("HelpDialog2"), new Vector3(0,0.93f,6f));
		yield return new WaitForSeconds(2f);
		animateDialog(GameObject.Find("HelpDialog2"), new Vector3(0,2.6f,6f));
		GameManager.Instance.startTimer = true;
		initialTime = Time.timeSinceLevelLoad;
    	GameManager.Instance.countingStatus = true;
		}
	}
	
	/// <summary>
	/// Input is blocked for about 3 s while the panel slides in, stays and slides out. The timer
	/// keeps running on elapsed level time, so the gauge jumps ahead when the pause ends.
	/// </summary>
	public IEnumerator showNotification(GameObject gameObj)  {
		GameManager.Instance.pauseStatus = true;
		animateDialog(gameObj, new Vector3(0,0,6f));
		yield return new WaitForSeconds(2.0f);
		animateDialog(gameObj, new Vector3(0,8f,6f));
		yield return new WaitForSeconds(1.0f);
		GameManager.Instance.pauseStatus = false;
	}
	
	/// <summary>
	/// Moves the object in local space with a bounce over 0.5 s.
	/// </summary>
	public void animateDialog(GameObject gameObj, Vector3 points) {
		iTween.MoveTo(gameObj,iTween.Hash("position",points, "islocal",true, "easeType", iTween.EaseType.easeOutBounce,"time", 0.5f ));
	}
	
	/*For specific animation*/
	public void showHelpScreen() {
		animateDialog(GameObject.Find("HelpScreen"), new Vector3(0,0,6f));
	}

	/// <summary>
	/// Slides the help screen out to x −8.5, resets the flags, then runs NotificationEnabler again.
	/// </summary>
	public void hideHelpScreen() {
		animateDialog(GameObject.Find("HelpScreen"), new Vector3(-8.5f,0,6f));
		GameManager.Instance.countingStatus = true;

		GameManager.Instance.pauseStatus = false;

		GameManager.Instance.gameoverStatus = false;

		GameManager.Instance.startTimer = true;

		NotificationEnabler();
	}
	
	/// <summary>
	/// The time scale is set to zero before the wait, and WaitForSeconds uses scaled time, so the
	/// wait does not finish until time resumes.
	/// </summary>
	public IEnumerator stopEnvironment() {
		Debug.Log("Stop Environment called!");
			AudioListener.pause = true;
			Time.timeScale = 0;
		yield return new WaitForSeconds(1.0f);
	}
	public void resumeEnvironment() {
		Time.timeScale = 1;
		AudioListener.pause = false;
	}
	
	/// <summary>
	/// Setting gameStatus to "pause" makes showDialog show the pause menu.
	/// </summary>
	public void pauseGame() {
		GameManager.Instance.pauseStatus = true;
		GameManager.Instance.gameStatus = "pause";
		GameObject.Find("Car").SendMessage("Pause", true);
		showDialog();
	}
	
	/// <summary>
	/// Shows one menu chosen by gameStatus. A win on level 8 also hides the next-level button. The
	/// shared dialog and a FinalSceneAds component are then added, and resumeBtn removes that
	/// component.
	/// </summary>
	public void showDialog() {
		if(GameManager.Instance.gameStatus == "gameover") {
			gameoverMenu.SetActive(true);
			winMenu.SetActive(false);
			pauseMenu.SetActive(false);
		}else if(GameManager.Instance.gameStatus == "win") {
			gameoverMenu.SetActive(false);
			winMenu.SetActive(true);
			pauseMenu.SetActive(false);

			if(GameManager.Instance.currentLevel == 8)
				nxtLvlBtn.SetActive(false);
		}else if(GameManager.Instance.gameStatus == "pause") {
			gameoverMenu.SetActive(false);
			winMenu.SetActive(false);
			pauseMenu.SetActive(true);
			
		}
		
		dialogeBox2.SetActive(true);
		GameObject.Find("ResettingObject").AddComponent("FinalSceneAds");
	}
	
	public void resumeBtn() {
		GameManager.Instance.pauseStatus = false;

		Time.timeScale = 1;
		AudioListener.pause = false;
		dialogeBox2.SetActive(false);
		GameObject.Find("Car").SendMessage("Pause", false);
		Destroy(GameObject.Find("ResettingObject").GetComponent("FinalSceneAds"));
		
	}

	/// <summary>
	/// Time scale carries across scene loads, so it is restored before the main menu (scene 0)
	/// loads.
	/// </summary>
	public void mainMenuBtn () {
		Time.timeScale = 1;
		Application.LoadLevel(0);
	}
	
	/// <summary>
	/// gameWin has already advanced currentLevel, so after a win it is stepped back to replay the
	/// same level.
	/// </summary>
	public void replayBtn() {
		if(GameManager.Instance.gameStatus == "win")
		GameManager.Instance.currentLevel = GameManager.Instance.currentLevel - 1;
		
		Application.LoadLevel(Application.loadedLevel);
	}
	
	/// <summary>
	/// Reloads the scene with currentLevel already advanced by gameWin.
	/// </summary>
	public void NextBtn(){
		Application.LoadLevel(Application.loadedLevel);	
	}
	
	public void resetFinalDialog(){
		winMenu.SetActive(true);
		gameoverMenu.SetActive(true);
		pauseMenu.SetActive(true);
		nxtLvlBtn.SetActive(true);
	}
	
	
	public void gameOver() {
		GameManager.Instance.startTimer = false;
		GameManager.Instance.gameoverStatus = true;
		GameManager.Instance.countingStatus = false;
		GameManager.Instance.gameStatus = "gameover";
		GameObject.Find("GameOverSound").audio.Play();	
		showDialog();
	}
	
	/// <summary>
	/// showDialog runs before the increment, so the level-8 check sees the level just finished. The
	/// "trackcounter" value (default 1, at most 8) grows by one only when the new level exceeds it.
	/// For example, finishing level 3 with a stored 3 gives level 4 and stores 4.
	/// </summary>
	public void gameWin() {
		GameManager.Instance.gameStatus = "win";
		GameObject.Find("WinSound").audio.Play();	
		showDialog();
		GameManager.Instance.currentLevel = GameManager.Instance.currentLevel + 1 ;
		//StarScore Counter Codes
		int ctrScore = PlayerPrefs.GetInt("trackcounter",1);
		if (ctrScore<8&& GameManager.Instance.currentLevel>ctrScore)
		{
			ctrScore++;
			PlayerPrefs.SetInt("trackcounter",ctrScore);
		}
	}
	
	public void levelMapIndicator () {
		GameManager.Instance.ZoomInOutModifier(GameObject.Find("Pin"), 0.5f, 40.0f, 1, 40.0f);
	}
}
