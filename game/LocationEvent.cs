/// <summary>
/// Location event.
/// </summary>
public enum LocationEvent {
	/// <summary>
	/// User has given permission to the location service.
	/// </summary>
	ServiceAccepted,
	
	/// <summary>
	/// User has rejected the location services permession.
	/// </summary>
	ServiceRejected,
	
	/// <summary>
	/// The phone got new location data.
	/// </summary>
	LocationUpdate
}
