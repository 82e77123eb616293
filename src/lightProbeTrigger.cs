/*
 * A trigger volume that tells cars when they enter and leave a dark zone. An AI car enters on its
 * front-layer collider and leaves on its back-layer one, while the player car uses a single
 * collider for both.
 */
using UnityEngine;

public class lightProbeTrigger : MonoBehaviour {
	private int layerOfAIBACK;
	private int layerOfAIFRONT;
	private int layerOfPLAYER;
	void OnTriggerEnter(Collider other){
		Debug.Log(other.name);
		if (other.gameObject.layer == layerOfAIFRONT) {
			other.transform.parent.gameObject.GetComponent<AIController> ().enterDarkZone ();
		}
		if (other.gameObject.layer == layerOfPLAYER ) {
			other.gameObject.GetComponent<CarController> ().enterDarkZone ();
		}
	}
	void OnTriggerExit(Collider other){
		if (other.gameObject.layer == layerOfAIBACK) {
			other.transform.parent.gameObject.GetComponent<AIController> ().enterLightZone ();
		}
		if (other.gameObject.layer == layerOfPLAYER ) {
			other.gameObject.GetComponent<CarController> ().enterLightZone ();
		}
	}
	void Start(){
		// The layer ids are looked up once here, and until Start runs they are all 0.
		layerOfAIFRONT = LayerMask.NameToLayer ("AI_FRONT");
		layerOfAIBACK = LayerMask.NameToLayer ("AI_BACK");
		layerOfPLAYER = LayerMask.NameToLayer ("PLAYER");
	}
}
