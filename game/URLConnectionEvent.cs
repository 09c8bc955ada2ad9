/// <summary>
/// URL connection outcomes: completed, failed, response received and data received.
/// </summary>
public enum URLConnectionEvent{
	ConnectionCompleted,
	ConnectionFailed,
	ConnectionReceiveResponse,
	ConnectionReceiveData,
}
