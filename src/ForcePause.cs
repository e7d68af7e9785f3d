/*
 * Keeps the game frozen by forcing the time scale to zero every frame.
 */
using UnityEngine;

public class ForcePause : MonoBehaviour {

	void Start () {}
	
	 void Update () {
		Time.timeScale = 0f;
	}
}
