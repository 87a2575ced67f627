/*
 * Supplies Soomla's store with goods only: one lifetime item per product id, each with a 0.99
 * market price. These are kept in a static array so the menu can pick them by index.
 */
using Soomla.Store;
using UnityEngine;

namespace Soomla {
public class SoomlaTest : IStoreAssets {

	public static VirtualGood[] goods;
	
	public SoomlaTest(string[] purchases)
	{
		// The order of purchases sets the indices that MainMenuScript and SoomlaFoo rely on. Every
		// item gets the same name and description.
		goods = new VirtualGood[purchases.Length];
		for(int count=0;count < purchases.Length;count++)
		{
			goods[count] = new LifetimeVG("No Ads","Test purchase of MANAGED item.",purchases[count],//productId
			                              new PurchaseWithMarket(new MarketItem(
				purchases[count],//productId, 
				MarketItem.Consumable.CONSUMABLE, 
				0.99
				))
			                              );
			Debug.Log("purchaseID:"+purchases[count]);
			
		}
		Debug.Log("Constructor Ends ..!");
		Debug.Log("Soomla Test Num of Purchase items in Goods Array- "+goods.Length);
	}
	
	public int GetVersion() {
		// Version 0 and empty currency, pack and category lists mean the store holds only goods.
		return 0;
	}

	public VirtualCurrency[] GetCurrencies() {
		return new VirtualCurrency[]{};
	}
	
	public VirtualCurrencyPack[] GetCurrencyPacks() {
		return new VirtualCurrencyPack[]{};
	}
	
	public VirtualCategory[] GetCategories() {
		return new VirtualCategory[]{};
	}
	
	public VirtualGood [] GetGoods() {
		Debug.Log("Get Goods call !");
		return goods;
	}
}

}
