using UnityEngine;

/// <summary>
/// Shows the balls left and the points of the round on the object tagged "inGameScore"; UIControl hides it
/// while a board or card is shown.
/// </summary>
public class ScoreDisplayer : MonoBehaviour {
	
	public static int ballsLeftCount;
	public static int pointsGainedCount;
	
	public int ballsOfRound = 10;
	public TextMesh ballsLeftTextMesh;
	public TextMesh pointsTextMesh;
	
	void Awake () {
		ballsLeftCount = ballsOfRound;
		pointsGainedCount = 0;
	}
	
	void Update () {
		ballsLeftTextMesh.text = "Balls " + ballsLeftCount;
		pointsTextMesh.text = "Points " + pointsGainedCount;
	}
	
	void hideScoreCard () {
		ballsLeftTextMesh.gameObject.SetActive(false);
		pointsTextMesh.gameObject.SetActive(false);
	}
	
	void showIngameScore () {
		ballsLeftTextMesh.gameObject.SetActive(true);
		pointsTextMesh.gameObject.SetActive(true);
	}
}
