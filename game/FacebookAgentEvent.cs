/// <summary>
/// Facebook publish, player-info and login outcomes, with fixed integer values.
/// </summary>
public enum FacebookAgentEvent {
	PublishSuccess = 0,
	PublishCancel = 1,

	PublishFailed = 2,

	PlayerInfoReceived = 3,
	PlayerInfoFailed = 4,

	LoginSuccess = 5,
	LoginFailed = 6,
	Logout = 7
}
