/// <summary>
/// Menu screens; LEVELSELECT is the only one.
/// </summary>
public enum MenuState
{
	LEVELSELECT
}
