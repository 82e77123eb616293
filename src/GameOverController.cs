/*
 * Shows the game-over screen; isOpen is false while no GameOverController exists, and otherwise
 * reports whether the screen object is active.
 */
using UnityEngine;

public class GameOverController : MonoBehaviour
{
	public GameObject containerGO;
	private static GameOverController _instance;

	public static bool isOpen {
		get { return GameOverController.instance != null && GameOverController.instance.containerGO.activeSelf; }
	}

	public void display ()
	{
		this.containerGO.SetActive (true);
	}

	public static GameOverController instance {
		get {
			if (GameOverController._instance == null) {
				GameOverController._instance = (GameOverController)UnityEngine.Object.FindObjectOfType (typeof(GameOverController));
			}
			return GameOverController._instance;
		}
	}
}
