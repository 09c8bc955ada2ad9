/// <summary>
/// Native bridge events, message kinds and message results; each of these three enums starts at 1,
/// so a zero default matches no member.
/// </summary>
public enum XcodeBridgeEvent{
	Success = 1,
	Failed,
	AppendData,
	RejectedLocation,
	UpdatedLocation,
	NotificationReceiveToken,
	NotificationReceiveData,
	NotificationReceiveRejected
}

public enum XcodeMessageType{
	YesNo = 1,
	OKCancel,
	RetryCancel,
	OK,
	SureLater,
	NeverLater,
	NeverSureLater,
	Waiting,
	Custom,
	CustomWithInput,
}

public enum XcodeMessageResult{
	OK = 1,
	Cancel,
	Retry,
	Yes,
	No,
	Sure,
	Later,
	Never,
	CustomCancel,
	CustomButton1,
	CustomButton2,
	EndWaiting,
	WithTextCancel,
	WithTextButton1,
	WithTextButton2
}

/// <summary>
/// Ties a message's kind and index to the callback that gets its result.
/// </summary>
internal struct XcodeEventPair
{
	public XcodeMessageType type;
	public int index;
	public XcodeBridge.HandleMessageResult OnMessageResult;
}
