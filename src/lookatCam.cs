/*
 * Turns the object to face the main camera every frame.
 */
using UnityEngine;

public class lookatCam : MonoBehaviour {
    Transform cam;
    void Start() {
        cam = Camera.main.transform;
    }
	void Update () {
        transform.LookAt(cam);
	}
}
