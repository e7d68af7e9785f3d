using UnityEngine;

public class iAmYourMarck : MonoBehaviour {
    Transform pl;
    Quaternion rot;
    // Use this for initialization
    void Start () {
        pl = transform.parent;
        rot = transform.rotation;
    }
	
	// Update is called once per frame
	void Update () {
        // Follows the parent on x and z only and keeps its starting world rotation.
        transform.position = new Vector3(pl.position.x, transform.position.y, pl.position.z);
        transform.rotation = rot;
        
	}
}
