/*
 * Spawns a ball: places it at ballStartPosition with one random angle on all three axes, disables
 * BallControl and gravity, scales it from 0.1 up to ballOriginalScale, and re-enables BallControl
 * after 0.9 s.
 */
using UnityEngine;

public class ballScale : MonoBehaviour {
	
	BallControl ballScript;
	
	public float ballOriginalScale;
	public Vector3 ballStartPosition;
	
	/// <summary>
	/// ballMover.moveit stops the tween with this name; nothing here sets it.
	/// </summary>
	public static string ballSpringAnim;
	
	void Start () {
		transform.position = ballStartPosition;
		float rot = Random.Range(0,360);
		transform.Rotate(rot,rot,rot);
		ballScript = GetComponent<BallControl>();
		ballScript.enabled=false;
		rigidbody.useGravity=false;
		
		transform.localScale = new Vector3(0.1f,0.1f,0.1f);
		iTween.ScaleTo(gameObject,iTween.Hash("scale",new Vector3(ballOriginalScale,ballOriginalScale,ballOriginalScale),"time",0.3f,"easetype",iTween.EaseType.easeOutBack,"delay",0.1f)	);
		Invoke("EnableScript",0.9f);
	}
	
	/// <summary>
	/// Sets the final scale exactly before handing control back to BallControl.
	/// </summary>
	void EnableScript(){
		transform.localScale = new Vector3(ballOriginalScale,ballOriginalScale,ballOriginalScale);
		ballScript.enabled=true;
	}
}
