/*
 * Draws a minimap that rotates with the player's yaw, where blip gr[n] marks animal n from the
 * player controller's list. All blips start transparent each frame. Animals within a squared
 * distance of 4950, about 70 units, show red for aggressive bots, yellow for other bots and green
 * for objects without a BotController.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class Radar : MonoBehaviour {

	const float MAXR = 150.0f;
	public GameObject[] gr ;
	Transform pltr;
	PlayerController plc;
	Color calpha;
	void Start () {

		calpha = new Color(1,1,1,0);
		pltr = GameObject.FindGameObjectWithTag("Player").transform;
		plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
	}


	float x;
	float y;
	float a;

	void Update () {

		a = pltr.rotation.eulerAngles.y;
		transform.rotation = Quaternion.Euler(0, 0, a);
		for (int n = 0;  n < gr.Length; n++) {
			gr[n].GetComponent<Image>().color = calpha;
		}

		for ( int n = 0;  n < plc.animals.Count; n++) {
			if ( plc.animals[n] != null) {
				if (n < plc.animals.Count) {
					Vector3 v = plc.animals[n].transform.position  - pltr.position ;
					if ( v.sqrMagnitude < 4950f) {
						if ( plc.animals[n].GetComponent<BotController>() != null) {
							if (plc.animals[n].GetComponent<BotController>().agressive) {
								gr[n].GetComponent<Image>().color = Color.red;
							} else {
								gr[n].GetComponent<Image>().color = Color.yellow;
							}
						} else {
							gr[n].GetComponent<Image>().color = Color.green;
						}
					} else {
						gr[n].GetComponent<Image>().color = calpha;
					}
					a = pltr.rotation.eulerAngles.y ;
					// The world offset on X and Z maps directly to the blip's local X and Y, one
					// world unit per UI unit.
					gr[n].transform.localPosition = new Vector3(v.x, v.z, 0);
				}
			}


		}
	}



}
