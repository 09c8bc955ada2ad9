/// <summary>
/// Names notification outcomes: accepted, rejected, token received, remote or local receipt, and
/// data submitted.
/// </summary>
public enum NotificationEvent{
	NotificationAccepted,
	NotificationRejected,
	NotificationReceivedToken,
	NotificationReceivedRemote,
	NotificationReceivedLocal,
	NotificationDataSubmitted
}
