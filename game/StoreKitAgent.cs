/*
 * Passes StoreKit purchases to Billing.BuyStoreKitProduct and rebroadcasts results through
 * OnStoreKitEvent, with product IDs given as strings. Awake sets the static instance, and a later
 * instance replaces it.
 */
using UnityEngine;

public class StoreKitAgent : MonoBehaviour {
	
	public delegate void HandleStoreKitEvent(StoreKitEvent ev, string productid);
	
	public string[] ProductIDs;
	
	public event HandleStoreKitEvent OnStoreKitEvent;
	
	private static StoreKitAgent refrence;
	
	public int SimulateProductBuy = 0;
	
	public static StoreKitAgent main { get { return refrence; } }
	
	void Awake() {
		refrence = this;
	}
	
	public void BuyProduct(string title, int index) {
		Billing.BuyStoreKitProduct(title, index);
	}
	
	private static void Event_General(int ev, string productid) {
		if(refrence.OnStoreKitEvent != null) {
			// The integer is cast without a range check, so it has to match StoreKitEvent's
			// numeric values.
			refrence.OnStoreKitEvent((StoreKitEvent)ev, productid);
		}
	}

	/// <summary>
	/// SimulateProductBuy must be a valid index into ProductIDs.
	/// </summary>
	[ContextMenu("Simulate Buy")]
	public void SimulateProductBy() {
		if(OnStoreKitEvent != null) {
			refrence.OnStoreKitEvent(StoreKitEvent.StoreKitProductPurchased, ProductIDs[SimulateProductBuy]);
		}
	}
}
