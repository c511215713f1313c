using UnityEngine;

public class Audio : MonoBehaviour {
    public AudioClip shout;
	AudioSource source;
	
	//Low and hight range values for maximum volume
	float volLowRange = 0.5f;
	float volHighRange = 15.0f;

	void Start () {
		source = GetComponent<AudioSource>();
		source.clip = shout;
		source.Play();
	
	}
	
		/// <summary>
		/// Each click toggles playback: it stops the clip if playing, otherwise restarts it.
		/// </summary>
		void OnMouseDown (){
			if(source.isPlaying)
	source.Stop();
			else
	source.Play();
		
	}
}
