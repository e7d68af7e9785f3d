using UnityEngine;
using UnityEngine.UI;

public class CurrencyTextUpdater : MonoBehaviour {
	
	GameManager gm;
	Text t;
	
	
	// Use this for initialization
	void Start () {
		// GameManager.instance must be set before this Start runs.
		gm = GameManager.instance;
		t = GetComponent<Text>();
	}
	
	// Update is called once per frame
	void Update () {
		// Copies the shared currency text every frame.
		t.text = gm.CurrencyText.text;
	}
}
