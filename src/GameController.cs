using UnityEngine;

/// <summary>
/// Holds the round's state that the scripts share, resets it at scene start, and joins the parts: it slides
/// in the message displayer, shows the throw's velocity, and shows the score card once the round has ended.
/// </summary>
public class GameController : MonoBehaviour {
	
	public enum GameMode { Endless, Level }
	
	public static GameMode selectedMode;
	public static bool GamePaused;
	public static bool GameEnded;
	public static bool showBallVelocity;
	public static bool showAddedBall;
	public static int ForceBallCount;
	public static int OnScreenCansCount;
	
	public UIControl uiControl;
	public GameObject messageDisplayerObject;
	public TextMesh ballVelocityTextMesh;
	
	bool scoreCardShown;
	
	void Awake () {
		// These statics outlive a scene load, so each round starts them afresh.
		GamePaused = false;
		GameEnded = false;
		showBallVelocity = false;
		showAddedBall = false;
		ForceBallCount = 0;
		OnScreenCansCount = 0;
		BallControl.ballUsedCount = 0;
		Time.timeScale = 1;
		selectedMode = Application.loadedLevelName.StartsWith("level-") ? GameMode.Level : GameMode.Endless;
	}
	
	void Update () {
		if(showAddedBall){
			showAddedBall = false;
			messageDisplayerObject.SetActive(true);
		}
		if(showBallVelocity){
			showBallVelocity = false;
			ballVelocityTextMesh.text = "Velocity " + BallControl.ballVelocity.ToString("0.00");
		}
		if(OnScreenCansCount == 0){
			GameEnded = true;
		}
		if(GameEnded && !scoreCardShown){
			scoreCardShown = true;
			uiControl.ShowFinalScoreCard();
		}
	}
	
	public static void SafeInstantiate(GameObject original, Vector3 position, Quaternion rotation){
		Instantiate(original, position, rotation);
	}
}
