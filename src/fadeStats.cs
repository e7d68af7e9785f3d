using UnityEngine;
using UnityEngine.UI;

public class fadeStats : MonoBehaviour {
    Image im;
    public int sas;
	// Use this for initialization
	void Start () {
        im = GetComponent<Image>();
	}
	
	// Update is called once per frame
	void Update () {
        // Fades alpha over about 0.9 s (1 / 1.1), then restarts at opaque white while sas is above
        // zero.
        if (im.color.a > 0) {
            Color newAlpha = im.color;

            newAlpha.a -= Time.deltaTime * 1.1f;

            im.color = newAlpha;
        }else if(sas >0){
            im.color = new Color(1, 1, 1, 1);
            sas--;
        }
	}
}
