/*
 * Drives a popup with up to buttonLabels.Length buttons. display sets the title and message, hides
 * every label and clears the actions; each addButton then fills the next label in order with text,
 * colour and action, so display must come first. A click hides the popup, then runs that button's
 * action if it has one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupController : MonoBehaviour
{
	public GameObject containerGO;
	public Text titleText;
	public Text messageText;
	public Text[] buttonLabels;
	public Color[] buttonColors;
	private List<Action> buttonActions = new List<Action> ();
	private static PopupController _instance;

	public static void display (string title, string message)
	{
		PopupController popup = PopupController.instance;
		popup.titleText.text = title;
		popup.messageText.text = message;
		popup.buttonActions.Clear ();
		foreach (Text label in popup.buttonLabels) {
			label.gameObject.SetActive (false);
		}
		popup.containerGO.SetActive (true);
	}

	public static void addButton (string label, Action action, PopupButtonColor color)
	{
		PopupController popup = PopupController.instance;
		// The slot is the number of buttons added so far, e.g. the third button uses
		// buttonLabels[2]; adding more buttons than there are labels throws.
		Text buttonLabel = popup.buttonLabels [popup.buttonActions.Count];
		buttonLabel.text = label;
		buttonLabel.color = popup.buttonColors [(int)color];
		buttonLabel.gameObject.SetActive (true);
		popup.buttonActions.Add (action);
	}

	public void buttonClicked (int index)
	{
		// The popup is hidden before the action runs, so an action that opens the popup again
		// leaves it shown.
		this.containerGO.SetActive (false);
		if (this.buttonActions [index] != null) {
			this.buttonActions [index] ();
		}
	}

	public static PopupController instance {
		get {
			if (PopupController._instance == null) {
				PopupController._instance = (PopupController)UnityEngine.Object.FindObjectOfType (typeof(PopupController));
			}
			return PopupController._instance;
		}
	}
}
