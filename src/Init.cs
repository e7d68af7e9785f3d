using UnityEngine;

public class Init : MonoBehaviour {
	
	public GameObject[] prefs;
	
	void Awake () {
		foreach (GameObject g in prefs) {
			GameObject go = Instantiate(g);
			// Keeps the prefab name so the copy loses the "(Clone)" suffix and can be found by
			// name, as GameObject.Find("GameManager") and Find("FadeRed") do.
			go.name = g.name;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
