/*
 * Scores each can once, when it leaves the camera view or collides while its local y is above 12
 * or below 2.5. Scoring raises ScoreDisplayer.pointsGainedCount and lowers
 * GameController.OnScreenCansCount, which Start raised. pointsAdded guards against counting the
 * same can twice. Cans whose parent name contains "platfrom" stay kinematic until hit.
 */
using UnityEngine;

public class canPointsAdder : MonoBehaviour {
	
	private Transform canTransform;
	
	public AudioClip canFallDown;
	
	bool pointsAdded;
	
	void Start () {
		// Mass is randomized between 0.3 and 0.54 unless the can's own name contains "Platfrom";
		// note this check is capitalized and the parent checks are not.
		if(!name.Contains("Platfrom") && rigidbody!=null){
			rigidbody.mass=Random.Range(0.3f,0.54f);
		}
		canTransform = transform;
		pointsAdded = false;
		
		GameController.OnScreenCansCount++;
		if(audio==null){
			gameObject.AddComponent<AudioSource>();
		}
		audio.playOnAwake=false;
		audio.clip = canFallDown;
		audio.Stop();
		
		if(transform.parent!=null && transform.parent.name.Contains("platfrom")){
			rigidbody.isKinematic = true;
			rigidbody.useGravity=false;
		}
	}
	
	void Updates(){
	}
	
	void OnBecameInvisible(){
		if(!pointsAdded){
			addPoints();
		}
	}
	
	void addPoints(){
		if(Time.timeScale<1)Time.timeScale=3;
		ScoreDisplayer.pointsGainedCount ++;
		GameController.OnScreenCansCount--;
		pointsAdded=true ;
		
		// The can is destroyed 2 s after scoring.
		Destroy(gameObject,2);
	}
	
	
	void OnCollisionEnter(Collision collidedObj){
		// A can that has already scored schedules its destruction again; an unscored one scores
		// only outside the 2.5..12 local height band.
		if(pointsAdded){
			Destroy (gameObject,2);
		}else{
			float localY = canTransform.localPosition.y;
			if(localY>12f || localY<2.5f){
				addPoints();
			}
		}
		
		// A hit releases a platform can into physics, pushes it along the hitting object's forward
		// direction and removes any iTween still driving it.
		if(transform.parent!=null && transform.parent.name.Contains("platfrom")){
			rigidbody.isKinematic=false;
			rigidbody.useGravity=true;
			
			rigidbody.AddForce(collidedObj.transform.forward*20);
			
			iTween tween= gameObject.GetComponent<iTween>();
			if(tween){
				Destroy(tween);
			}
			
		}else if(collidedObj.gameObject.tag.Contains("SideObj")){
			canTransform.Translate(0,-100,0);
		}else if(collidedObj.transform.name.Contains("floor") && audio!=null){
			audio.Play();
		}
	}
}
