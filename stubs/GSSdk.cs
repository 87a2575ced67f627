// Stand-in for the GSSdk ads and analytics plug-in: it shows no ads and sends nothing, it only says what it was asked.
using UnityEngine;

public class GSSdk {
	public static GSSdk Instance = new GSSdk();
	public string supportEmail = "support@example.com";

	public void ShowSequence(int sequence) { Debug.Log("GSSdk: show ad sequence " + sequence); }
	public void ShowBanner() { Debug.Log("GSSdk: show banner"); }
	public void HideBanner() { Debug.Log("GSSdk: hide banner"); }
	public void LogScreen(string screen) { Debug.Log("GSSdk: log screen " + screen); }
}
