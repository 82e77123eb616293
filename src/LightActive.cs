/*
 * Turns the assigned light on at wake for the citynight level when GarageController.instance is
 * null.
 */
using UnityEngine;

public class LightActive : MonoBehaviour 
{
	public GameObject light;

	void Awake () 
	{
		if(ApplicationController.selectedLevel.Equals("citynight") && GarageController.instance == null)
		{
			light.SetActive(true);
		}
	}
	
	void Start () {
	
	}

	void Update () {
	
	}
}
