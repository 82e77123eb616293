/// <summary>
/// Tutorial steps; NONE means no tutorial is shown.
/// </summary>
public enum TutorialStep
{
	NONE,
	STEERING,
	SLOWMOTION
}
