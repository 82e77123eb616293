/*
 * display shows the tutorial container for any step except NONE, then tells listeners which step
 * it is; closeActiveTutorial is display with NONE. isOpen is false when there is no
 * TutorialController in the scene, and otherwise reports whether the container is active.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
	public delegate void tutorialVisibilityChangedDelegate (TutorialStep step);
	public GameObject containerGO;
	private static TutorialController _instance;

	public static event TutorialController.tutorialVisibilityChangedDelegate tutorialVisibilityChanged;

	public static bool isOpen {
		get { return TutorialController.instance != null && TutorialController.instance.containerGO.activeSelf; }
	}

	public static void display (TutorialStep step)
	{
		// For example, STEERING activates the container and NONE hides it.
		TutorialController.instance.containerGO.SetActive (step != TutorialStep.NONE);
		if (TutorialController.tutorialVisibilityChanged != null) {
			TutorialController.tutorialVisibilityChanged (step);
		}
	}

	public static void closeActiveTutorial ()
	{
		TutorialController.display (TutorialStep.NONE);
	}

	public static TutorialController instance {
		get {
			if (TutorialController._instance == null) {
				TutorialController._instance = (TutorialController)UnityEngine.Object.FindObjectOfType (typeof(TutorialController));
			}
			return TutorialController._instance;
		}
	}
}
