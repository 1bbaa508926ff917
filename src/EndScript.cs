/*
 * Shows the escape message on the end screen with a button that loads the MainMenu scene.
 */
using UnityEngine;

public class EndScript : MonoBehaviour {

	private void OnGUI () {
		GUI.Label(new Rect (Screen.width/2 - 100, 20, 300, 70), "Props, you escaped the underworld!");
		if(GUI.Button(new Rect (Screen.width/2 - 100, Screen.height - 60, 200, 40), "return to title")){
			Application.LoadLevel ("MainMenu");
		}
	}
}
