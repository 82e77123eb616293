/// <summary>
/// Download states of a level item; DataController stores their int value, with Error as the
/// default.
/// </summary>
public enum ABLevelItemState
{
	Error,
	NeedLoad,
	Downloading,
	NeedUpdate,
	NeedRelease,
	CanPlay
}
