/*
 * Each frame moves the camera to the car's position plus the offset chosen by the saved camera
 * mode; the instance is found once with FindObjectOfType and cached.
 */
using UnityEngine;

public class CameraController : MonoBehaviour
{
	public Vector3[] offsets;	// from the car, for CameraMode TOP, HOOD and BACK
	private static CameraController _instance;

	public float cameraNearLimit {
		get { return base.transform.position.z; }
	}

	private void Update ()
	{
		// The mode's int value indexes offsets, so offsets needs one entry for every camera mode.
		base.transform.position = CarController.instance.transform.position + this.offsets [(int)DataController.instance.cameraMode];
	}

	public static CameraController instance {
		get {
			if (CameraController._instance == null) {
				CameraController._instance = (CameraController)UnityEngine.Object.FindObjectOfType (typeof(CameraController));
			}
			return CameraController._instance;
		}
	}
}
