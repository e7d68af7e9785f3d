using UnityEngine;

public class panpam : MonoBehaviour {
	Animation anim;
    public string[] nameAnim;
	// Use this for initialization
	void Start () {
		anim = GetComponent<Animation>();
	}
	
	// Update is called once per frame
	void Update () {
        // Pick a new random clip only when none of the four listed clips is playing; a clip
        // outside that list gets replaced next frame.
        if (!anim.IsPlaying("idle0")&&!anim.IsPlaying("brrrr")&&!anim.IsPlaying("kopito")&&!anim.IsPlaying("idle"))
            anim.CrossFade(nameAnim[Random.Range(0, nameAnim.Length )]);
	}
}
