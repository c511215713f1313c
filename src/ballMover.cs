/*
 * Flies a thrown ball to targetPosition by tweening x, y and z as three separate iTween values.
 * Their callbacks store posX, posY and posZ, and LateUpdate applies them while spinning the ball.
 * A collision stops all three tweens by name. If the y tween finishes first, the ball gets a
 * forward push. Force-ball state comes from GameController.ForceBallCount, and each force throw
 * uses up one.
 */
using UnityEngine;

public class ballMover : MonoBehaviour {
	
	private Transform thisTransform;
	
	public float speed;
	public float rotationSpeed;
	private float posX;
	private float posY;
	private float posZ;
	
	private bool reached;
	
	private bool canMove ;
	public bool isMoving ;
	public bool isFarAway;
	
	public Vector3 targetPosition;
	
	public Material normalBallMaterial;
	public Material forceBallMaterial;
	
	public GameObject Rotar;
	
	public bool isForceBall ;
	
	public AudioClip forceSound;
	public AudioClip ballThrowSound;
	public AudioClip wallHit;
	private float lastPlayedTime ;
	
	/// <summary>
	/// Picks the material from the force count without using one up. The spin rate is random
	/// between speed² and 3·speed².
	/// </summary>
	void OnEnable (){
		thisTransform = transform;
		Rotar.SetActive(false);
		if( GameController.ForceBallCount >0){
			renderer.material = forceBallMaterial;
			isForceBall=true;
		}else{
			renderer.material = normalBallMaterial;
			isForceBall=false;
		}
		audio.clip = null;
		audio.loop=false;
		
		rotationSpeed = Random.Range( speed*speed , speed*speed*3f);
		
	}
	
	public void  moveit (){
		Debug.Log("moveitsaa");
		isMoving = true;
		isFarAway = false;
		collider.enabled = true;
		rigidbody.useGravity = true;
		
		//stop the spring Anim
		iTween.StopByName(ballScale.ballSpringAnim);
		
		posX =  thisTransform.position.x;
		posY =  thisTransform.position.y;
		posZ =  thisTransform.position.z;
		
		// speed is the tween length in seconds: 1.9 minus ballVelocity mod 10, clamped to
		// 0.7..0.95. Velocity 1 gives 0.9, and velocity 13 gives -1.1, clamped to 0.7. Force balls
		// use 1.
		speed = 1.9f - BallControl.ballVelocity%10;
		
		speed = Mathf.Clamp(speed,0.7f,0.95f);
		
		audio.Play();
		if( GameController.ForceBallCount >0){
			speed=1;
			renderer.material = forceBallMaterial;
			Rotar.SetActive(true);
			GameController.ForceBallCount--;
			audio.clip = forceSound;
			audio.loop=false;
			audio.Play();
		}else{
			audio.PlayOneShot(ballThrowSound);
		}
		
		// All three tweens share one duration, but only the y tween has oncomplete. Its
		// easeOutExpo against linear x and z bends the path.
		iTween.ValueTo(gameObject , iTween.Hash("from" , posX , "to" , targetPosition.x , "time" , speed , "onupdate" , "xcallback","easetype" , iTween.EaseType.linear, "name","tweenUpdateX"));
		iTween.ValueTo(gameObject , iTween.Hash("from" , posY , "to" , targetPosition.y , "time" , speed , "onupdate" , "ycallback" ,"easetype" , iTween.EaseType.easeOutExpo, "oncomplete", "completed","name","tweenUpdateY"));
		iTween.ValueTo(gameObject , iTween.Hash("from" , posZ , "to" , targetPosition.z , "time" , speed , "onupdate" , "zcallback","easetype" , iTween.EaseType.linear,"name","tweenUpdateZ"));
		
		canMove = true;
	}
	
	/// <summary>
	/// The push is applied only if no collision has cleared canMove first. Setting reached stops
	/// LateUpdate from moving the transform.
	/// </summary>
	void  completed (){
		if(canMove){
			rigidbody.AddForce(transform.forward * 50);
		}
		Debug.Log("BALL REACHED POSITION");
		isMoving = false;
		reached = true;
		canMove=false;
	}
	
	/// <summary>
	/// Tweens are stopped only on the first hit in flight. Wall or iron hits play a sound at most
	/// once per second of level time.
	/// </summary>
	void OnCollisionEnter(Collision incoming) {
		if(canMove){
		iTween.StopByName("tweenUpdateX");
		iTween.StopByName("tweenUpdateY");
		iTween.StopByName("tweenUpdateZ");}
		
		canMove=false;
		isMoving = false;
		string hitName = incoming.collider.name;
		
		if(hitName.Contains("wall") || hitName.Contains("iron")){
			if(Time.timeSinceLevelLoad - lastPlayedTime > 1){
				audio.clip=wallHit;
				audio.Play();
				lastPlayedTime=Time.timeSinceLevelLoad;
			}
		}
	}
	
	void  ycallback ( float newValue  ){
		posY = newValue;
		checkFar();
	}
	
	void  xcallback ( float newValue  ){
		posX = newValue;
		checkFar();
	}
	
	void  zcallback ( float newValue  ){
		posZ = newValue;
		checkFar();
	}
	
	/// <summary>
	/// Compares squared distance from the world origin with 600, about 24.5 units; (20,0,15) gives
	/// 625 and counts as far.
	/// </summary>
	void  checkFar (){
		if( (posY*posY) + (posX*posX) + (posZ*posZ) > 600 ){
			isFarAway = true;
			isMoving = false;
		}
	}
	
	/// <summary>
	/// Moves the ball only while its tweens are running and it has not reached the target.
	/// </summary>
	void LateUpdate (){
		if(!reached  && canMove ){			
			thisTransform.position = new Vector3( posX , posY , posZ);
			thisTransform.Rotate( rotationSpeed*3f, rotationSpeed*4f, rotationSpeed*4f );
		}
	}
}
