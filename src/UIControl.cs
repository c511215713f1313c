/*
 * Drives the in-game overlay. A mouse release is raycast through uiCam, and the name of the
 * collider it hits is passed to buttonUp, which pauses, resumes, reloads or changes scene. Escape
 * toggles pause while the game is running and loads mainMenu once GameController.GameEnded is set.
 * Pausing sets Time.timeScale to zero, so every panel tween passes ignoretimescale to keep moving.
 * ShowFinalScoreCard shows the end card: in Endless mode it saves and shows the best score, and in
 * other modes it rates the level by balls used after a delay.
 */
using UnityEngine;
using System.Collections;

public class UIControl : MonoBehaviour {
	
	public GameObject finalScoreCard;
	public GameObject pauseBoard;
	public GameObject leveScoreCard;
	public TextMesh currentScoreTextMesh;
	
	public TextMesh bestScoreTextMesh;
	public TextMesh LevelRankStatus;
	
	public GameObject fullBlackTransBackGround;
	
	public Camera uiCam;
	
	GameObject  inGameScore;
	
	public starDisplayController displaystars;
	public GameObject nextButton;
	
	public GameObject ButtonGroup_levelMode;
	
	public GameObject tutorialObject;
	
	int bestScore ;
	
	/// <summary>
	/// Start runs as a coroutine: after 2.5 s it creates the tutorial only while no BestScore above
	/// zero has been saved.
	/// </summary>
	IEnumerator Start () {
		// This stays null if no object has the tag, so every use below checks for null first.
		inGameScore = GameObject.FindGameObjectWithTag ("inGameScore");
		
		yield return new WaitForSeconds(2.5f);
		if(PlayerPrefs.GetInt("BestScore" ,0)==0)
			Object.Instantiate(tutorialObject) ;
	}
	
	void  Update (){
		// The hit collider's name is the button key, so renaming a button's collider changes which
		// case in buttonUp it reaches; hits beyond 300 units are ignored.
		if( Input.GetKeyUp(KeyCode.Mouse0) ){
			Ray ray = uiCam.ScreenPointToRay( Input.mousePosition );
			RaycastHit hit;
			if( Physics.Raycast( ray , out hit , 300f ) )
				buttonUp( hit.collider.name );
		}		
		
		if(Input.GetKeyUp(KeyCode.Escape) && !GameController.GameEnded)
		{
			if(!GameController.GamePaused){
				GameController.GamePaused=true;
				showPauseBoard();
			}
			else{
				GameController.GamePaused=false;
				hidePauseBoard();
			}
		}
		else if(Input.GetKeyUp(KeyCode.Escape) && GameController.GameEnded)
		{
			Application.LoadLevel("mainMenu");
		}
		
		
	}
	 
	/// <summary>
	/// Names that match no case are ignored. "Again" and "Restart" both reload the current scene.
	/// </summary>
	public void  buttonUp ( string buttonName  ){
		Debug.Log ("Clicked On " + buttonName);
		switch(buttonName){
			case "Pause":
				GameController.GamePaused = true;
				showPauseBoard();
				break;
			case "Resume":
				GameController.GamePaused = false;
				hidePauseBoard();
				break;
			case "Again":
			case "Restart" : 
				Application.LoadLevel(Application.loadedLevelName);
				break;
				
			case "Home":
				Application.LoadLevel("mainMenu");
				break;
			
			case "Home2":
				Application.LoadLevel("mainMenu2");
				break;
				
			case "Home3":
				Application.LoadLevel("mainMenu3");
				break;
			case "Home4":
				Application.LoadLevel("mainMenu4");
				break;
			case "Eng":
				Application.LoadLevel("mainMenu2");
				break;
			case "Pol":
				Application.LoadLevel("mainMenu");
				break;
				
			case "Next":
				// Advances one build index, so loaded index 4 goes to 5, but the scene named
				// "level-9" wraps to index 0.
				int ind=Application.loadedLevel+1;
				if(Application.loadedLevelName=="level-9")ind=0;
				Application.LoadLevel(ind);	
				break;
		}
	}
	
	/// <summary>
	/// Restores normal time, brings back the in-game score, hides the dark backdrop and slides the
	/// board to (4,0,0) over 1.2 s.
	/// </summary>
	public void  hidePauseBoard (){
		Time.timeScale = 1;
		if(inGameScore!=null)
			inGameScore.SendMessage("showIngameScore",SendMessageOptions.DontRequireReceiver);
		fullBlackTransBackGround.SetActive(false);
		iTween.MoveTo(pauseBoard , iTween.Hash("position" , new Vector3(4f , 0f , 0f) ,"ignoretimescale" , true, "time" , 1.2f , "easetype" , iTween.EaseType.easeInOutBack , "delay" , 0));
	}
	
	/// <summary>
	/// Freezes time first; the board still slides to the origin because its tween ignores the time
	/// scale.
	/// </summary>
	public void showPauseBoard(){
		Time.timeScale = 0;
		if(inGameScore!=null)
			inGameScore.SendMessage("hideScoreCard",SendMessageOptions.DontRequireReceiver);
		fullBlackTransBackGround.SetActive(true);
		iTween.MoveTo(pauseBoard , iTween.Hash("position" , Vector3.zero , "ignoretimescale" , true , "time" , 1.2f , "easetype" , iTween.EaseType.easeInOutBack , "delay" , 0f));
	}
	
	
	public void ShowFinalScoreCard(){
		if(inGameScore!=null)
			inGameScore.SendMessage("hideScoreCard",SendMessageOptions.DontRequireReceiver);
		
		fullBlackTransBackGround.SetActive(true);
		if(GameController.selectedMode==GameController.GameMode.Endless){
			// The stored best is kept as the maximum: with 12 stored and 15 scored, 15 is written
			// and shown twice; with 20 stored, 20 and 15 are shown.
			bestScore = PlayerPrefs.GetInt("BestScore", 0);
			if( bestScore < ScoreDisplayer.pointsGainedCount ){
				PlayerPrefs.SetInt( "BestScore" , ScoreDisplayer.pointsGainedCount );
				bestScore = ScoreDisplayer.pointsGainedCount;
			}
			bestScoreTextMesh.text = ""+bestScore;
			currentScoreTextMesh.text = "" + ScoreDisplayer.pointsGainedCount;
			iTween.MoveTo(finalScoreCard , iTween.Hash("position" , Vector3.zero , "ignoretimescale" , true ,"time" , 1.2f , "easetype" , iTween.EaseType.easeInOutBack , "delay" , 0.5f));
		}else{
			// The level card starts moving after 0.9 s and takes 1 s; the rating is invoked at 2
			// s.
			iTween.MoveTo(leveScoreCard , iTween.Hash("position" , Vector3.zero , "ignoretimescale" , true ,"time" , 1f , "easetype" , iTween.EaseType.easeInOutBack , "delay" , 0.9f));
			Invoke("levelModeFinalCaliculation",2f);
			
		}
		// Next is hidden whenever cans are still counted on screen, so an unfinished level cannot
		// be skipped from this card.
		if(GameController.OnScreenCansCount>0){
			nextButton.SetActive(false);
		}
		// Expects an AdsManager on this same GameObject.
		Invoke("DisplayADs",0.55f);		
	}
	
	
	void DisplayADs(){
		gameObject.GetComponent<AdsManager>().ShowAd();
	}
	
	public void OnFinishedAds(){
	}
	
	/// <summary>
	/// Ball count is clamped to 1..4, so 0 counts as 1 and 6 as 4. With cans left the level gets no
	/// stars and -1 is saved under the scene name. Otherwise 1 ball gives 3 stars, 2 gives 2, and 3
	/// or 4 give 1, and the star count is saved.
	/// </summary>
	private void levelModeFinalCaliculation(){
		int ballCount=Mathf.Clamp(BallControl.ballUsedCount,1,4);
		if(GameController.OnScreenCansCount>0){
			
			displaystars.ShowStars(0);
			
			LevelRankStatus.text="No Star";
			Invoke("punchLevelRankStatus",0.6f);
			
			PlayerPrefs.SetInt(Application.loadedLevelName,-1);
			
		}else{
			
			switch(ballCount){
				case 1:
					
					displaystars.ShowStars(3);
					
					LevelRankStatus.text="Excellent";
					// The three-star tween starts its last star at 1.5 s, while the label punch
					// comes at 1.6 s.
					Invoke("punchLevelRankStatus",1.6f);
					
					PlayerPrefs.SetInt(Application.loadedLevelName,3);
					
				break;
				
				case 2:
					
					displaystars.ShowStars(2);
					
					LevelRankStatus.text="Good";
					Invoke("punchLevelRankStatus",1.2f);
					
					PlayerPrefs.SetInt(Application.loadedLevelName,2);
				break;
				
				case 3:
				case 4:
				
					displaystars.ShowStars(1);
					
					LevelRankStatus.text="Nice";
					
					Invoke("punchLevelRankStatus",0.6f);
					
					PlayerPrefs.SetInt(Application.loadedLevelName,1);
				break;
			}
		}
	}
	
	/// <summary>
	/// Shows the rank label, punches its scale, then slides the level-mode buttons to their local
	/// origin after 0.4 s.
	/// </summary>
	void punchLevelRankStatus(){
		Debug.Log ("punchLevelRankStats");
		LevelRankStatus.gameObject.SetActive(true);
		iTween.PunchScale(LevelRankStatus.gameObject,iTween.Hash("amount",new Vector3(0.01f,0.01f,0f),"ignoretimescale",true,"time",1f,"easetype",iTween.EaseType.easeInOutBack));
		iTween.MoveTo(ButtonGroup_levelMode,iTween.Hash("position",Vector3.zero,"ignoretimescale",true,"time",0.5f,"easetype",iTween.EaseType.easeOutSine,"islocal",true,"delay",0.4f));
	}
	
}
