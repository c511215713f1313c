/*
 * Stars start hidden at zero scale, and ShowStars scales the first n back to their saved sizes one
 * after another.
 */
using UnityEngine;

public class starDisplayController : MonoBehaviour {
	public GameObject[] starObjs;
	public Vector3[] originalScale;
	
	public GameObject ButtonGroup;
	
	/// <summary>
	/// Stores each star's editor scale on the first enable and then hides it at zero. originalScale
	/// needs at least as many slots as starObjs.
	/// </summary>
	void OnEnable () {
		int i=0;
		foreach(GameObject star in starObjs){
			// Slots are filled only while empty, so a second enable does not save the zero scale
			// set below, which would keep the stars from ever reappearing.
			if(originalScale[i].magnitude == 0)
				originalScale[i] = star.transform.localScale;
			i++;
			star.transform.localScale = Vector3.zero;
		}
	}
	
	void  Start (){
	}
	
	
	
	/// <summary>
	/// Clamps to 0..3, and 0 shows nothing. For three stars the starts are 0, 0.7 and 1.5 s, and
	/// the last one finishes at 2.1 s.
	/// </summary>
	public void ShowStars ( int i  ){
		i = Mathf.Clamp(i,0,3);
		switch(i){
			case 1:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0f)	);
			break;
			case 2:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.4f,"easetype",iTween.EaseType.easeInOutBack,"delay",0f)	);
				iTween.ScaleTo(starObjs[1],iTween.Hash("scale",originalScale[1],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0.5f)	);
			break;
			case 3:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.7f,"easetype",iTween.EaseType.easeInOutBack,"delay",0.0f)	);
				iTween.ScaleTo(starObjs[1],iTween.Hash("scale",originalScale[1],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0.7f)	);
				iTween.ScaleTo(starObjs[2],iTween.Hash("scale",originalScale[2],"time",0.6f,"easetype",iTween.EaseType.easeInOutBack,"delay",1.5f)	);
				break;
		}
	}
	
}
