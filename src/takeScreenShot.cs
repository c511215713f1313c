/*
 * Keeps one instance across scene loads. Pressing G sets a 640x1136 windowed resolution and saves
 * a screenshot PNG named with the screen size and a counter.
 */
using UnityEngine;

public class takeScreenShot : MonoBehaviour {

	private string resolution;
	static takeScreenShot kept;
	
	void Start () {
		if(kept){
			Destroy(gameObject);
			return;
		}
		kept = this;
		DontDestroyOnLoad(gameObject);
	}
	
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.G)){
			Screen.SetResolution(640, 1136, false);
			resolution = "" +  Screen.width + "X" +  Screen.height;
			// The counter lives in PlayerPrefs "number", so file names keep counting up across
			// sessions, for example ScreenShot-<w>X<h>-3.png followed by -4.
			Application.CaptureScreenshot ("ScreenShot-"+resolution+"-"+PlayerPrefs.GetInt("number",0)+".png");
			PlayerPrefs.SetInt("number",PlayerPrefs.GetInt("number",0)+1);
		}
	
	}
}
