/// <summary>
/// Download lifecycle states, from waiting to finished, failed or cancelled.
/// </summary>
public enum StoreKitDownloadState
{
	Waiting,
	Active,
	Paused,
	Finished,
	Failed,
	Cancelled
}
