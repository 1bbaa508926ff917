/*
 * Draws the title menu. New Game deletes every saved key, including both the permanent and the
 * temp plushealth flags, and loads Level01. Continue Game appears only when a SavedLevel exists,
 * and it loads that level.
 */
using UnityEngine;

public class MainMenuScript : MonoBehaviour {


	private void OnGUI () {
		GUI.Label(new Rect (Screen.width - 150, Screen.height - 40, 200, 30), "By Mira Vance");
		if(GUI.Button(new Rect (10, Screen.height - 140, 200, 30), "New Game")){
			PlayerPrefs.DeleteKey("SavedCheckpoint");
			PlayerPrefs.DeleteKey("SavedLevel");
			PlayerPrefs.DeleteKey("HorizPos");
			PlayerPrefs.DeleteKey("VertPos");
			PlayerPrefs.DeleteKey("MaxHealth");
			PlayerPrefs.DeleteKey("plushealthA");
				PlayerPrefs.DeleteKey("plushealthB");
				PlayerPrefs.DeleteKey("plushealthC");
				PlayerPrefs.DeleteKey("plushealthD");
				PlayerPrefs.DeleteKey("plushealthE");
				PlayerPrefs.DeleteKey("plushealthF");
				PlayerPrefs.DeleteKey("plushealthG");
				PlayerPrefs.DeleteKey("plushealthAtemp");
				PlayerPrefs.DeleteKey("plushealthBtemp");
				PlayerPrefs.DeleteKey("plushealthCtemp");
				PlayerPrefs.DeleteKey("plushealthDtemp");
				PlayerPrefs.DeleteKey("plushealthEtemp");
				PlayerPrefs.DeleteKey("plushealthFtemp");
				PlayerPrefs.DeleteKey("plushealthGtemp");
			Application.LoadLevel ("Level01");
		}

		// A missing SavedLevel key returns the fallback "empty", which hides the button.
		if(PlayerPrefs.GetString("SavedLevel", "empty") != "empty"){
			if(GUI.Button(new Rect (10, Screen.height - 100, 200, 30), "Continue Game")){
				
				// Copies each permanent plushealth flag into its temp key, the set that a
				// checkpoint promotes back to permanent. The temp set therefore starts from what
				// was last saved at a checkpoint.
				PlayerPrefs.SetInt("plushealthAtemp", PlayerPrefs.GetInt("plushealthA", 0));
				PlayerPrefs.SetInt("plushealthBtemp", PlayerPrefs.GetInt("plushealthB", 0));
				PlayerPrefs.SetInt("plushealthCtemp", PlayerPrefs.GetInt("plushealthC", 0));
				PlayerPrefs.SetInt("plushealthDtemp", PlayerPrefs.GetInt("plushealthD", 0));
				PlayerPrefs.SetInt("plushealthEtemp", PlayerPrefs.GetInt("plushealthE", 0));
				PlayerPrefs.SetInt("plushealthFtemp", PlayerPrefs.GetInt("plushealthF", 0));
				PlayerPrefs.SetInt("plushealthGtemp", PlayerPrefs.GetInt("plushealthG", 0));
				
				Application.LoadLevel (PlayerPrefs.GetString("SavedLevel"));
			}
		}
	}
}
