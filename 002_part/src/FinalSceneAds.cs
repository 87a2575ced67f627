using UnityEngine;

public class FinalSceneAds : MonoBehaviour {

	// Added while an end or pause dialog is up
	void Start () {
		if(!PlayerPrefsX.GetBool("pcs_unlock_remove_ads"))
		{
			GSSdk.Instance.ShowSequence(2);
		}
		GSSdk.Instance.LogScreen("Final Screen");
	}
}
