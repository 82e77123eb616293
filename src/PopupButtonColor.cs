/// <summary>
/// Index into PopupController.buttonColors; GRAY picks the first entry.
/// </summary>
public enum PopupButtonColor
{
	GRAY
}
