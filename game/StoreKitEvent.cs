/// <summary>
/// StoreKit outcomes: store opened or unavailable, product restored or purchased, and purchase
/// failed.
/// </summary>
public enum StoreKitEvent{
	StoreKitOpened,
	StoreKitNotAvailable,
	StoreKitProductRestored,
	StoreKitProductPurchased,
	StoreKitPurchaseFailed,
}
