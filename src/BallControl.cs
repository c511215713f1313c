/*
 * Controls one thrown ball in a can-knocking game. While the ball is at rest, a mouse press and
 * release set a velocity, and a raycast from the release point sets the target that ballMoveScript
 * moves toward. The first collision after a throw pushes a can and may briefly slow time, and
 * special can names grant an extra ball, set off an explosion, or add a force ball. lateDestroy
 * moves the camera back and schedules CreateNewBall, which either spawns the next ball at the
 * start position or ends the game, and throwCount stops a ball from acting twice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;


public class BallControl : MonoBehaviour {
	
	public Transform target;
	private bool canUpdate;
	/// <summary>
	/// Static, so it is shared by every ball; lateDestroy increments it and CreateNewBall uses it
	/// in the ball's name.
	/// </summary>
	public static int ballUsedCount = 0;
	public Vector3 targetOffset;
	Transform cameraTransform;
	private Vector3 hitPos;
	int throwCount;
	
	
	public GameObject xtraPopUp;
	public GameObject forcePopUp;
	
	public float speed = 0.6f;
	
	/// <summary>
	/// Distance between two normalized mouse positions, so it depends on the change in direction
	/// from the screen corner, not on drag length. Example: (100,0) becomes (1,0) and (0,100)
	/// becomes (0,1), giving about 1.41.
	/// </summary>
	public static float ballVelocity;
	public float smooth = 1;
	Vector2 mouseClickDownPos;
	Vector2 mouseClickUpPosition;
	public ballMover ballMoveScript;
	
	public float slowTimeValue = 0.4f;
	
	Vector3 startPosition;
	
	
	public Texture normalCanTexture;
	
	/// <summary>
	/// Set when an explosive can is hit; slowTimeAndReset skips slow motion within 1 s of it.
	/// </summary>
	public static float lastExplosionTime;
	
	public GameObject[] effect;
	public GameObject[] exPlosionParticle;
	
	/// <summary>
	/// OnBecameInvisible reacts only after more than one collision.
	/// </summary>
	int collisionCount;
	
	
	void OnEnable(){
		
		// Strips every iTween component on this object when it is enabled.
		removeTween();
	}

	void Start () {

		canUpdate = false;
		
		
		cameraTransform = Camera.main.transform;
		
		// Stays at 1.5 until a valid throw sets it to 1.
		Time.timeScale = 1.5f;
		
		startPosition = transform.position;
		
		iTween.MoveTo(cameraTransform.gameObject, iTween.Hash("z",-16, 
				"ignoretimescale", true, 
				"time", 0.2f, 
				"easetype", iTween.EaseType.easeInElastic,
				"delay", 0.9f
			    ));	
		
	}
	
	void removePopups(){
		
		Debug.Log("Remove popups");
		
		GameObject[] popups = GameObject.FindGameObjectsWithTag("xtraPopup");
		
		foreach(GameObject popup in popups){
			Destroy(popup);	
		}
		
		
		
	}
	
	
	// Update is called once per frame
	void Update () {
		
		// Checked before the pause test, so it still runs while the game is paused.
		if(ballMoveScript.isFarAway){
			
			lateDestroy();
			
		}
	
		if(GameController.GamePaused) 
		{
			return;
		}
			
		
		if(GameController.GameEnded) 
		{
			
			// There is no return here, so the rest of Update still runs this frame.
			Destroy(gameObject);
		}
		
		if(!ballMoveScript.isMoving){
		
			if (Input.GetKeyDown(KeyCode.Mouse0))
			{
				removePopups();
				mouseClickDownPos = Input.mousePosition.normalized;
			}
			
			if( Input.GetKeyUp(KeyCode.Mouse0) && throwCount==0 ) {
				
				mouseClickUpPosition = Input.mousePosition.normalized;
				ballVelocity= Vector2.Distance(mouseClickDownPos, mouseClickUpPosition);
				
				
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
	
				RaycastHit hit;
				if (Physics.Raycast(ray,out hit, 100)) 
				{
					// Rejects short flicks; a press and release in the same direction give 0.
					if(ballVelocity>0.2){
					Debug.DrawLine(ray.origin, hit.point);
					hitPos  = hit.point + targetOffset;
					canUpdate = true;
					Time.timeScale = 1f;
					
					ballMoveScript.targetPosition = hitPos;
					
					ballMoveScript.moveit();
					
					}
					
				}
			}
		}
	}
	
	void OnCollisionEnter(Collision c)
	{
					
		Debug.Log("OnCollisionEnter");
		collisionCount++;
		GameObject go = c.collider.gameObject;
		
		// Only the first collision after a throw counts, because canUpdate is cleared below on
		// every collision.
		if(canUpdate && throwCount==0){
		lateDestroy();
		
		if(go.tag =="Can"){
			if(go.rigidbody == null){
			go.AddComponent<Rigidbody>();	
			}
			// With ballVelocity 0.5 this is 1050; a force ball adds an explosion and a further
			// 3150.
			go.rigidbody.AddForce(transform.forward* ballVelocity*2100);
			
			if(ballMoveScript.isForceBall){
				go.rigidbody.AddExplosionForce(100,c.contacts[0].point,12,3);
				go.rigidbody.AddForce(transform.forward* ballVelocity*2100*3);
			}
			
			StartCoroutine("slowTimeAndReset");
			
			GameObject e = (GameObject)Instantiate(effect[UnityEngine.Random.Range(0,effect.Length)], c.contacts[0].point,  go.transform.rotation);
			Destroy(e,0.6f);
			
			GameController.showBallVelocity = true;
			
		}
		
		rigidbody.AddForce((transform.forward* ballVelocity*6100));
		transform.Rotate(0,12,0);
		
		}
		
		canUpdate = false;
		

		// Runs on every collision, thrown or not. Renaming the can stops its bonus from firing
		// again, because the cases are case-sensitive.
		switch(go.name){
		
 
			case "canXtra":
			ScoreDisplayer.ballsLeftCount++;
			messageDisplayer.message = "Dodatkowy Rzut";
			GameController.showAddedBall = true;
			
			go.name ="can";
			 
			go.renderer.material.mainTexture = normalCanTexture;
			
			GameObject s = Instantiate(xtraPopUp,c.contacts[0].point,Quaternion.identity) as GameObject;
			s.tag = "xtraPopup";
			s.transform.Translate(0,0,-1);
			
			break;
		 
			case "canExplosive":
			
			removeTween();
			go.renderer.enabled = false;
			iTween.ScaleTo(go,new Vector3(0.8f,0.8f,0.8f), 0.1f);
			go.name ="CanExplosive";
			go.rigidbody.constraints = RigidbodyConstraints.FreezePosition;
			iTween.MoveTo(go, iTween.Hash(
				"position",new Vector3(1000,60,-10),
				"ignoretimescale", true, 
				"time", 0.1f, 
				"easetype", iTween.EaseType.easeInBack,
				"islocal", true,
				"delay", 0.03f
				));
			Instantiate(exPlosionParticle[UnityEngine.Random.Range(0,exPlosionParticle.Length)], c.contacts[0].point, Quaternion.identity);
			
			lastExplosionTime = Time.timeSinceLevelLoad;
			
			break;
			
			case "canForce":
			
			GameController.ForceBallCount++;
			
			messageDisplayer.message = "Spejson Ball";
			GameController.showAddedBall = true;
			
			go.name ="can";
			go.renderer.material.mainTexture = normalCanTexture;
			
			GameObject p = Instantiate(forcePopUp,c.contacts[0].point,Quaternion.identity) as GameObject;
			p.tag = "xtraPopup";
			p.transform.Translate(0,0,-1);
			break;
		}
		
		
	}
	
	void lateDestroy() {
		
		
		ballMoveScript.isFarAway = false;
		ballUsedCount++;
		
		
		iTween.MoveTo(cameraTransform.gameObject, iTween.Hash("z",-16, 
				"ignoretimescale", true, 
				"time", 0.2f, 
				"easetype", iTween.EaseType.easeInElastic,
				"delay", 0.9f
			    ));	
		
	// Fires together with the camera tween's 0.9 s delay.
	Invoke("CreateNewBall", 0.9f);
		
	}
	
	void CreateNewBall(){
		
if(throwCount == 0){

		ScoreDisplayer.ballsLeftCount--;
		// The count is decremented before the test, so with 1 ball left it drops to 0 and the game
		// ends.
		if (ScoreDisplayer.ballsLeftCount > 0) {
		
		iTween.StopByName("tweenUpdateX");
		iTween.StopByName("tweenUpdateY");
		iTween.StopByName("tweenUpdateZ");
			
		name = "Ball - " +ballUsedCount;
			
		gameObject.rigidbody.useGravity = false;
		gameObject.collider.enabled = false;
		
		// Gravity and the collider are turned off on this object both before and after passing it
		// to SafeInstantiate as the template.
		GameController.SafeInstantiate(gameObject,startPosition, Quaternion.identity);
		
		gameObject.rigidbody.useGravity = false;
		gameObject.collider.enabled = false;
		
		
		
		
		} else {
			
			GameController.GameEnded = true;	
			ScoreDisplayer.ballsLeftCount = 0;
		}
		
		throwCount++;
		
removeTween();
	
		Destroy(gameObject,1);
		
	}
		
	}
	
	void OnBecameInvisible(){
		
		// Calls CreateNewBall directly, skipping lateDestroy's delay, camera move and the
		// ballUsedCount increment.
		if(throwCount == 0 && collisionCount >1){
			
			CreateNewBall();
			throwCount++;
			
		}
		
	}
	
	void removeTween(){
        foreach(iTween component in gameObject.GetComponents<iTween>()){
			
			Destroy(component);
			
		}
	}
	
	IEnumerator slowTimeAndReset(){
		
		// Slow motion is considered only if more than 1 s has passed since the last explosion.
		if((Time.timeSinceLevelLoad - lastExplosionTime)>1){
			
			// About half the time, and never for a force ball. WaitForSeconds uses scaled time, so
			// 0.5 s at 0.4x lasts about 1.25 s in real time.
			if(UnityEngine.Random.Range(-2f,2f)>0 && !ballMoveScript.isForceBall){
			
			Time.timeScale = slowTimeValue;
			
			yield return new WaitForSeconds(0.5f);
			
			}
		}
		
		// Runs on every path, including when no slowdown happened.
		Time.timeScale = 1f;
	}
	
	void OnDisable () {


		
		
		
	}
}
