/// <summary>
/// Swarm results start at 1, so the zero default matches no member.
/// </summary>
public enum SwarmEvent{
	LoggedIn = 1,
	LoggedOut,
	LoginCanceled,
	SubmitSuccess,
	SubmitFailed,
	GotLeaderboards,
	CloudResult
}
