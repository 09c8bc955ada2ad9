/// <summary>
/// Shop event. Will be called from InAppStore object
/// </summary>
public enum InAppStoreEvent {
	/// <summary>
	/// Event on the store openeding
	/// </summary>
	StoreOpened,

	/// <summary>
	/// Event when the store successfully has purchases for a product
	/// </summary>
	PaymentPurchased,
	
	/// <summary>
	/// Event when the store has problem puchasing the item
	/// </summary>
	PaymentFailed,
	
	/// <summary>
	/// Event when the store has restored previously purchased item
	/// </summary>
	PaymentRestored

}
