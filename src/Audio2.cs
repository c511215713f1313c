using UnityEngine;

public class Audio2 : MonoBehaviour {
    public AudioClip shout;
	AudioSource source;
	
	//Low and hight range values for maximum volume
	float volLowRange = 0.5f;
	float volHighRange = 15.0f;

	void Start () {
		source = GetComponent<AudioSource>();
		source.clip = shout;
	
	}
	
		/// <summary>
		/// Each click restarts the clip from the start; it never stops it.
		/// </summary>
		void OnMouseDown (){
			source.Play();
		
	}
}
