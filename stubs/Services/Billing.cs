// Stands in for the outside in-app billing plug-in behind InAppStore (its __request_product,
// __add_product_identifier and __buy_product_by_index hooks) and StoreKitAgent.BuyProduct. No store
// can take money here: a purchase is printed and answered as not paid, through the caller's event
// (InAppStore.OnPaymentFailed, StoreKitAgent's StoreKitPurchaseFailed), always.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class Billing
{
	/// <summary>
	/// The product identifiers InAppStore registered, in its order; an index buys one of them.
	/// </summary>
	public static List<string> Products = new List<string>();
	
	// Set once the list is sent; an identifier added after that starts a new list.
	static bool requested;
	
	// For InAppStore.__add_product_identifier.
	public static void AddProductIdentifier(string product)
	{
		if(requested) {
			Products.Clear();
			requested = false;
		}
		Products.Add(product);
	}
	
	// For InAppStore.__request_product: the product list is sent to the store; nothing comes back.
	public static void RequestProducts()
	{
		requested = true;
	}
	
	// For InAppStore.__buy_product_by_index.
	public static void BuyProductByIndex(int index)
	{
		string product = (index >= 0 && index < Products.Count) ? Products[index] : ("#" + index);
		
		UnityPlayer.Print("Purchase of " + product + ": not paid");
		InAppStore.OnPaymentFailed(index);
	}
	
	// For StoreKitAgent.BuyProduct(title, index): the product is StoreKitAgent.main.ProductIDs[index].
	public static void BuyStoreKitProduct(string title, int index)
	{
		string[] ids = StoreKitAgent.main.ProductIDs;
		string product = (ids != null && index >= 0 && index < ids.Length) ? ids[index] : ("#" + index);
		
		UnityPlayer.Print("Purchase of " + title + " (" + product + "): not paid");
		
		// The native plug-in answers through StoreKitAgent's private static Event_General(int, string),
		// reaching it as the runtime does, by name.
		MethodInfo answer = typeof(StoreKitAgent).GetMethod("Event_General", BindingFlags.NonPublic | BindingFlags.Static);
		answer.Invoke(null, new object[] { (int)StoreKitEvent.StoreKitPurchaseFailed, product });
	}
}
