/*
 * Sets the playback speed of the Animation clip named animName once at start; the name must match
 * a clip on this object.
 */
using UnityEngine;

public class slowAnimationSpeed : MonoBehaviour {
	public string animName;
	public float speed;
	
	void Start () {
		animation[animName].speed=speed;
	}
}
