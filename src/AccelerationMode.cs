/// <summary>
/// Acceleration setting, saved by DataController as its int value; AUTO is the default.
/// </summary>
public enum AccelerationMode
{
	AUTO,
	PEDALS
}
