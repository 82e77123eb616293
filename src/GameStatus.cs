public enum GameStatus
{
	MENU,
	STARTING,
	INGAME
}
