/*
 * Starts the Soomla store with the product ids set in the inspector and subscribes to its purchase
 * events. When a market purchase arrives, its item id is matched against purchaseIDs[0] to remove
 * ads or purchaseIDs[1] to unlock the cold track. The result is saved as a PlayerPrefsX flag. Each
 * event is also appended to eventLog.
 */
using UnityEngine;
using Soomla;
using Soomla.Store;
using System.Collections.Generic;

public class SoomlaFoo : MonoBehaviour {
	public string[] purchaseIDs;
	string eventLog="<nothing>";
	
	// Use this for initialization
	void Start ()
	{
		Debug.Log("Initialize Soomla Foo Purchase Items No-" +purchaseIDs.Length);
		// SoomlaTest fills SoomlaTest.goods here, so goods exists only once this Start has run.
		SoomlaStore.Initialize(new SoomlaTest(purchaseIDs));
		
		// Actions
		StoreEvents.OnMarketPurchaseStarted += OnMarketPurchaseStarted;
		StoreEvents.OnMarketPurchase += OnMarketPurchase;
		StoreEvents.OnItemPurchaseStarted += OnItemPurchaseStarted;
		StoreEvents.OnItemPurchased += OnItemPurchased;
		StoreEvents.OnUnexpectedErrorInStore += OnUnexpectedErrorInStore;
	}
	
	public void OnMarketPurchaseStarted(PurchasableVirtualItem pvi)
	{
		Debug.Log("OnMarketPurchaseStarted: " + pvi.ItemId);
		eventLog+="OnMarketPurchaseStarted: " + pvi.ItemId;
	}
	
	public void OnItemPurchaseStarted(PurchasableVirtualItem pvi)
	{
		Debug.Log("OnItemPurchaseStarted: " + pvi.ItemId);
		eventLog+="OnItemPurchaseStarted: " + pvi.ItemId;
	}
	
	public void OnMarketPurchase(PurchasableVirtualItem pvi, string item, Dictionary<string,string> parameters)
	{
		Debug.Log("OnMarketPurchase: " + pvi.ItemId);
		// This needs at least two ids. Both checks run, so an id that appears in both slots
		// triggers both unlocks.
		if(pvi.ItemId == this.purchaseIDs[0])
		{
			Debug.Log("Test Purchased Successfully !");
			remove_ads();
		}
		if(pvi.ItemId == this.purchaseIDs[1])
		{
			Debug.Log("Test Purchased Successfully !");
			unlock_cold_track();
		}
		// Entries are joined without separators.
		eventLog+="OnMarketPurchase: " + pvi.ItemId;
	}
	
	public void OnItemPurchased(PurchasableVirtualItem pvi, string item)
	{
		Debug.Log("OnItemPurchased: " + pvi.ItemId);
		eventLog+="OnItemPurchased: " + pvi.ItemId; 
	}
	
	public void OnStoreControllerInitialized()
	{
		Debug.Log("OnStoreControllerInitialized");
		eventLog+="OnStoreControllerInitialized";
	}
	
	public void OnUnexpectedErrorInStore(string err)
	{
		Debug.Log("OnUnexpectedErrorInStore" + err);
		eventLog+="OnUnexpectedErrorInStore"+err;
	}
	
	public void remove_ads()
	{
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
			// A "lock" object must exist in the current scene when the unlock first runs.
			GameObject.Find("lock").SetActive (false);
		}
	}
}
