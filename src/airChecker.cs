/*
 * Detects the ground for the player: while this trigger touches a layer 12 collider the player is
 * marked grounded, and leaving it marks the player airborne. The slam and attack buttons are
 * swapped according to jetpack state.
 */
using UnityEngine;

public class airChecker : MonoBehaviour {
	public PlayerController pl;
	void Start () {
		pl  = PlayerController.instance;
	}
	void Update () {
		
	}
	/// <summary>
	/// This runs on every physics step of contact, so the buttons are reset again and again; with a
	/// jetpack, both buttons are hidden on the ground.
	/// </summary>
	public void OnTriggerStay(Collider coll){
		if (coll.gameObject.layer == 12) {
			pl.inair = false;
		if (!pl.isJetpack) {
			pl.slamButton.SetActive (false);
			pl.attackButton.SetActive(true);
		} else {
            pl.slamButton.SetActive(false);
            pl.attackButton.SetActive (false);
			}
		}
	}
	void OnTriggerExit(Collider col){
        if (col.gameObject.layer == 12) {
            pl.inair = true;
			if (pl.isJetpack) {
					pl.slamButton.SetActive (true);
					pl.attackButton.SetActive(false);
			}
		}
	}
}
