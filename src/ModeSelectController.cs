/*
 * Mode-select screen: display activates its container; the single instance is looked up once with
 * FindObjectOfType and cached.
 */
using UnityEngine;

public class ModeSelectController : MonoBehaviour
{
	public GameObject containerGO;
	private static ModeSelectController _instance;

	public void display ()
	{
		this.containerGO.SetActive (true);
	}

	public static ModeSelectController instance {
		get {
			if (ModeSelectController._instance == null) {
				ModeSelectController._instance = (ModeSelectController)UnityEngine.Object.FindObjectOfType (typeof(ModeSelectController));
			}
			return ModeSelectController._instance;
		}
	}
}
