// Stand-in for Soomla Store (in-app billing through Google Play). It answers unpaid: BuyItem finds the item among the
// goods given to Initialize and starts its market purchase, and nothing ever completes one; restore restores nothing.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Soomla.Store {
	public interface IStoreAssets {
		int GetVersion();
		VirtualCurrency[] GetCurrencies();
		VirtualGood[] GetGoods();
		VirtualCurrencyPack[] GetCurrencyPacks();
		VirtualCategory[] GetCategories();
	}

	public class VirtualCurrency { }
	public class VirtualCurrencyPack { }
	public class VirtualCategory { }

	public class MarketItem {
		public enum Consumable { CONSUMABLE }
		/// <summary>
		/// The product id, consumable kind and price are dropped here, while the real MarketItem
		/// keeps them.
		/// </summary>
		public MarketItem(string productId, Consumable consumable, double price) { }
	}

	public class PurchaseWithMarket {
		public PurchaseWithMarket(MarketItem marketItem) { }
	}

	public class PurchasableVirtualItem {
		public string ItemId;
		public PurchasableVirtualItem(string itemId) { ItemId = itemId; }
	}

	public class VirtualGood : PurchasableVirtualItem {
		public VirtualGood(string itemId) : base(itemId) { }
	}

	public class LifetimeVG : VirtualGood {
		/// <summary>
		/// Name, description and purchase type are dropped; only the item id is kept.
		/// </summary>
		public LifetimeVG(string name, string description, string itemId, PurchaseWithMarket purchaseType) : base(itemId) { }
	}

	public static class SoomlaStore {
		internal static VirtualGood[] goods = new VirtualGood[0];
		public static void Initialize(IStoreAssets storeAssets) { goods = storeAssets.GetGoods(); }
		public static void RestoreTransactions() { Debug.Log("SoomlaStore: no transactions to restore"); }
	}

	public static class StoreInventory {
		public static void BuyItem(string itemId) {
			VirtualGood good = Array.Find(SoomlaStore.goods, g => g.ItemId == itemId);
			if (good == null) {
				StoreEvents.OnUnexpectedErrorInStore("no item " + itemId);
				return;
			}
			StoreEvents.OnMarketPurchaseStarted(good);
			Debug.Log("SoomlaStore: " + itemId + " is left unpaid");
		}
	}

	public static class StoreEvents {
		public static Action<PurchasableVirtualItem> OnMarketPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string, Dictionary<string, string>> OnMarketPurchase = delegate { };
		public static Action<PurchasableVirtualItem> OnItemPurchaseStarted = delegate { };
		public static Action<PurchasableVirtualItem, string> OnItemPurchased = delegate { };
		public static Action<string> OnUnexpectedErrorInStore = delegate { };
	}
}
