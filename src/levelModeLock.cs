/*
 * Removes its GameObject at start once a BestScore above zero has been saved.
 */
using UnityEngine;

public class levelModeLock : MonoBehaviour {

	
	void  Start (){
		if( PlayerPrefs.GetInt("BestScore",0) >0 ){
			Destroy(gameObject);
		}
	}
}
