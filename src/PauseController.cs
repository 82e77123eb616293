/*
 * Opens the pause screen on InputController's pausePressed and closes it on resumePressed. Whether
 * its container is active is the pause state that isOpen reports, which is false when no
 * PauseController exists.
 */
using UnityEngine;

public class PauseController : MonoBehaviour
{
	public GameObject containerGO;
	private static PauseController _instance;

	public static bool isOpen {
		get { return PauseController.instance != null && PauseController.instance.containerGO.activeSelf; }
	}

	/// <summary>
	/// A new delegate for the same method still removes the earlier one in OnDisable, because
	/// delegates compare by target and method.
	/// </summary>
	private void OnEnable ()
	{
		InputController.pausePressed += new InputController.pausePressedHandler (this.display);
		InputController.resumePressed += new InputController.resumePressedHandler (this.hide);
	}

	private void OnDisable ()
	{
		InputController.pausePressed -= new InputController.pausePressedHandler (this.display);
		InputController.resumePressed -= new InputController.resumePressedHandler (this.hide);
	}

	private void display ()
	{
		this.containerGO.SetActive (true);
	}

	private void hide ()
	{
		this.containerGO.SetActive (false);
	}

	public static PauseController instance {
		get {
			if (PauseController._instance == null) {
				PauseController._instance = (PauseController)UnityEngine.Object.FindObjectOfType (typeof(PauseController));
			}
			return PauseController._instance;
		}
	}
}
