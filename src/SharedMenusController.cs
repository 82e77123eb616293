/*
 * Shows or hides the shared centre background and carries a signInActive flag; the instance is
 * found once with FindObjectOfType and cached.
 */
using UnityEngine;

public class SharedMenusController : MonoBehaviour
{
	public GameObject centerBGGO;
	public bool signInActive;
	private static SharedMenusController _instance;

	public void displayCenterBG ()
	{
		this.centerBGGO.SetActive (true);
	}

	public void hideCenterBG ()
	{
		this.centerBGGO.SetActive (false);
	}

	public static SharedMenusController instance {
		get {
			if (SharedMenusController._instance == null) {
				SharedMenusController._instance = (SharedMenusController)UnityEngine.Object.FindObjectOfType (typeof(SharedMenusController));
			}
			return SharedMenusController._instance;
		}
	}
}
