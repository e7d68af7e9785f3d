/*
 * Flashes a UI Image: StartFade sets its alpha to intensity, then Update lowers the alpha by speed
 * per second until it passes zero. At that point it clamps to 0 and stops. For example, intensity
 * 0.5 and speed 1 fade out in 0.5 s.
 */
using UnityEngine;
using UnityEngine.UI;

public class FadeRed : MonoBehaviour {
	
	public bool on;
	public float intensity;
	public float speed;
	private float t;
	private Color cimg;
	
	void Awake () {
		t = 0;
	}
	
	public void StartFade () {
		GetComponent<Image>().color = new Color (GetComponent<Image>().color.r,
												GetComponent<Image>().color.g,
												GetComponent<Image>().color.b, intensity);
		// t mirrors the alpha so Update can keep lowering it.
		t = intensity;
		on = true;
	}
	
	void Update () {
		if (on) {
				t -= Time.deltaTime * speed;
				GetComponent<Image>().color = new Color (GetComponent<Image>().color.r,
												GetComponent<Image>().color.g,
												GetComponent<Image>().color.b, t);
				
				if (t < 0) {
					t = 0;
					GetComponent<Image>().color = new Color (GetComponent<Image>().color.r,
															GetComponent<Image>().color.g,
															GetComponent<Image>().color.b, 0);
					on = false;
				}
			}
	}
}
