using System;
using UnityEngine;

/// <summary>
/// Relays purchase results to OnStoreEvent listeners through static callbacks. The product index is
/// a position in ProductIdentifiers.
/// </summary>
public class InAppStore : MonoBehaviour {
	
	public delegate void HandleStoreEvent(InAppStoreEvent ev, int id_index);
	
	public event HandleStoreEvent OnStoreEvent;
	
	
	public static void __request_product() {
		Billing.RequestProducts();
	}
	
	public static void __add_product_identifier(string str) {
		Billing.AddProductIdentifier(str);
	}
	
	public static void __buy_product_by_index(int index) {
		Billing.BuyProductByIndex(index);
	}
	
	private static InAppStore _refrence;
	
	public int SimulatePurchased = 0;
	public string[] ProductIdentifiers;

	/// <summary>
	/// Gets the main refrence of the singleton class InAppStore.
	/// </summary>
	/// <value>
	/// The main.
	/// </value>
	public static InAppStore main { get { return _refrence; } }
	
	void Awake() {	
		// The last InAppStore to wake becomes main, and every static callback goes through it.
		_refrence = this; 
	}

	void Start() {
		// Errors during registration, a null ProductIdentifiers included, are logged as warnings
		// and do not stop the component.
		try {
			// All identifiers are added in array order before the request, which is what ties each
			// index to its product.
			for(int c = 0; c < ProductIdentifiers.Length; c ++) {
				__add_product_identifier(ProductIdentifiers[c]); 
			}			
			__request_product();
		}
		catch(Exception e) {
			Debug.LogWarning(e.Message);
		}
	}

	/// <summary>
	/// Buys the product with the given index, the in-app payment store must be initialized by calling
	/// __request_product(), with valid identifier setup by calling __add_product_identifier
	/// </summary>
	/// <param name='index'>
	/// Productindex, corresponding to the product you want to buy.
	/// </param>
	public void BuyProduct(int index) {
		// index is a position in ProductIdentifiers.
		__buy_product_by_index(index);
	}
	

	/// <summary>
	/// Check if the in-app payment store is opened
	/// </summary>
	/// <returns>
	/// True if opened, False otherwise.
	/// </returns>
	public bool isShopOpened() {
		return false;
	}
	
	public bool isShopOpening() {
		return true;
	}
	
	public void ResetAllProducts() {
	}
	
	/// <summary>
	/// Use this for testing purposes in the editor. will call PaymentPurchased with identifier index specified in SimulatePurchased
	/// </summary>
	[ContextMenu("Simulate")]
	public void Simulate() {
		// Passes SimulatePurchased as given, with no range check against ProductIdentifiers.
		OnPaymentPurchased(SimulatePurchased);
	}
	
	/// <summary>
	/// Should be called from the ObjectiveC plugin when a certain product got purchasted. if this event is fired without calling this function
	/// from plugin, the event will be "Simulated purchase" in the editor
	/// </summary>
	/// <param name='index'>
	/// Corresponding to productidentifier at index 
	/// </param>
	public static void OnPaymentPurchased(int index) {
		// Static so a native plugin can call in without a reference. It needs an InAppStore to
		// have woken, and the event is dropped with no listeners.
		if(main.OnStoreEvent != null) {
			main.OnStoreEvent(InAppStoreEvent.PaymentPurchased, index);
		}
	}
	
	public static void OnPaymentRestored(int index) {
		if(main.OnStoreEvent != null) {
			main.OnStoreEvent(InAppStoreEvent.PaymentRestored, index);
		}
	}
	
	/// <summary>
	/// Should be called from the ObjectiveC plugin when certain product purchase failed. if this event is fired without calling this function of plugin, 
	/// the event will be "Simulated failed" in the editor
	/// </summary>
	/// <param name='index'>
	/// Corresponding to productidentifier at index 
	/// </param>
	public static void OnPaymentFailed(int index) {
		if(main.OnStoreEvent != null) {
			main.OnStoreEvent(InAppStoreEvent.PaymentFailed, index);
		}
	}
	
	/// <summary>
	/// Should be called from plugin to inform that the store got was opened from device side
	/// </summary>
	public static void OnStoreOpened() {
		if(main.OnStoreEvent != null) {
			// Passes -1 because no product is involved.
			main.OnStoreEvent(InAppStoreEvent.StoreOpened, -1);
		}
	}
	
	
}
