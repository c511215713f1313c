/*
 * Each time it is enabled, shows the static message on the text and its shadow. It then slides the
 * panel from the start position to the show position after 0.2 s, holds for 2 s, slides it to the
 * end position and disables itself 1 s later. Real-time waits and ignoretimescale keep the
 * sequence running while the game is paused. Set message before enabling.
 */
using UnityEngine;
using System.Collections;

public class messageDisplayer : MonoBehaviour {
	
	public Transform sliderParent;
	
	public TextMesh messageDisplayerTextMesh;
	public TextMesh messageDisplayerShadowTextMesh;
	
	public Vector3 tweenStartPosition;
	public Vector3 tweenEndPosition;
	public Vector3 tweenShowPosition;
	
	public static string message;
	
	void OnEnable () {
		
		// Disabling stops the coroutine, so every re-enable replays the whole sequence from the
		// start position.
		StartCoroutine("playTweenAnim");
		
	}
	
	IEnumerator playTweenAnim (){
		
		messageDisplayerTextMesh.text = message;
		messageDisplayerShadowTextMesh.text = message;
		sliderParent.localPosition = tweenStartPosition;
		
		yield return new WaitForSecondsRealtime(0.2f);
		iTween.MoveTo(sliderParent.gameObject , iTween.Hash("position" , tweenShowPosition , "ignoretimescale" , true , "time" , 0.5f , "easetype" , iTween.EaseType.easeInBack , "islocal" , true));
		
		yield return new WaitForSecondsRealtime(2f);
		iTween.MoveTo(sliderParent.gameObject , iTween.Hash("position" , tweenEndPosition , "ignoretimescale" , true , "time" , 0.2f , "easetype" , iTween.EaseType.easeInOutBack , "islocal" , true));
		
		yield return new WaitForSecondsRealtime(1f);
		gameObject.SetActive(false);
	
	}
}
