/*
 * After 3 seconds it rises at 230 units a second; after 5 it destroys itself, and its parent when
 * iMustKillMyParent is set.
 */
using UnityEngine;

public class TutorSc : MonoBehaviour {

	float t;
	public bool iMustKillMyParent;

	void Update () {
		t+=Time.deltaTime*2;
		if ( t > 6) {
			transform.localPosition += new Vector3(0,230,0)*Time.deltaTime;
		}
		if ( t > 10) {
			if ( iMustKillMyParent) {
				Destroy(transform.parent.gameObject);
			}
			Destroy(gameObject);
		}
	}
}
