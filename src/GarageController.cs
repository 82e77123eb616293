/*
 * Garage screen: display makes its container active; the instance is found with FindObjectOfType
 * and cached.
 */
using UnityEngine;

public class GarageController : MonoBehaviour
{
	public GameObject containerGO;
	private static GarageController _instance;

	public void display ()
	{
		this.containerGO.SetActive (true);
	}

	public static GarageController instance {
		get {
			if (GarageController._instance == null) {
				GarageController._instance = (GarageController)UnityEngine.Object.FindObjectOfType (typeof(GarageController));
			}
			return GarageController._instance;
		}
	}
}
