/*
 * Records what the player's trigger is touching: the last object and its tag in colobj and coltag,
 * and whether it is in water. Touching food starts a 1.2-second window in freezet.
 */
using UnityEngine;

public class PlayerTriggerCollider : MonoBehaviour {


	public string coltag;
	public bool colWater;
	public GameObject colobj;
	public float freezet=0 ;
	public float d;
	void Update() {

		// The timer counts down to zero. Only while it was still running does the check below
		// apply, and it drops a food target that is more than 11 units away.
		freezet -= Time.deltaTime;
		if ( freezet < 0) {
			freezet = 0;
		} else if (freezet >= 0) {
			if ( coltag == "food" && colobj != null) {
				d = Vector3.Distance(colobj.transform.position, transform.position);
				if (d > 11) {
					freezet = 0;
					colobj = null;
					coltag = "null" ;
				}
			}
		}
	}

	void OnTriggerEnter(Collider col) {

		if (col.gameObject != null) {
			if ( col.CompareTag("Animal") || col.CompareTag("food")) {
				colobj = col.gameObject;
				coltag = col.gameObject.tag;
				if ( coltag == "food") {
					freezet = 1.2f;
				}
			}
		}
		if (col.gameObject.CompareTag ("water")) {
			colWater = true;
		}
		
	}


	void OnTriggerStay(Collider col) {
		if (col.gameObject != null) {
			// Stay accepts any object outside layer 12 that is not tagged ally, neutral or Player,
			// while OnTriggerEnter takes only Animal and food.
			if (   col.gameObject.layer != 12) {
				if (!col.CompareTag("ally")) {
					if (!col.CompareTag("neutral")) {
						if (!col.CompareTag("Player")) {
							colobj = col.gameObject;
							coltag = col.gameObject.tag;
							if ( coltag == "food") {
								freezet = 1.2f;
							}
						}
					}
				}
			}
		}
		if (col.gameObject.CompareTag ("water")) {
			colWater = true;
		}
	}

	void OnTriggerExit(Collider col) {
		if ( col.CompareTag("food") || col.CompareTag("Animal")) {
			colobj = null;
			coltag = null;
		}
		if (col.gameObject.CompareTag ("water")) {
			colWater = false;
		}
	}

}
