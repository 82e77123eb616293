/*
 * Toggles a loading overlay's container on the scene's LoadingController, which is found lazily
 * and cached.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingController : MonoBehaviour 
{
	public GameObject container;
	private static LoadingController _instance;

	public static void display ()
	{
		LoadingController.instance.container.SetActive (true);
	}

	public static void hide ()
	{
		LoadingController.instance.container.SetActive (false);
	}

	public static LoadingController instance {
		get {
			// Rescans only when the cache is empty or destroyed; finding none makes display and
			// hide hit a null reference.
			if (LoadingController._instance == null) {
				LoadingController._instance = (LoadingController)UnityEngine.Object.FindObjectOfType (typeof(LoadingController));
			}
			return LoadingController._instance;
		}
	}
}
