/// <summary>
/// Index into MenuSoundController.clips: UI_CLICK takes the first clip, UI_PURCHASE the second.
/// </summary>
public enum AudioType
{
	UI_CLICK,
	UI_PURCHASE
}
