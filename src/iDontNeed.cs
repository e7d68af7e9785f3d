using UnityEngine;

public class iDontNeed : MonoBehaviour {
   public GameManager gm;
	// Use this for initialization
	void Start () {
        // Hidden only in GameMode 0; gm must be assigned beforehand.
        if (gm.playerInfo.GameMode==0) {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
