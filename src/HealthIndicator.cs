/*
 * Billboard health bar for the parent BotController, turned toward the object named Camera each
 * frame. It scales ind by the health fraction and indb by the remainder. At zero health it instead
 * shows the eats left, and it destroys itself once three eats are reached.
 */
using UnityEngine;

public class HealthIndicator : MonoBehaviour {
	private GameObject cam;
	private BotController botc;
	
	public Transform ind, indb;
	public float proc;
	private float eatingPercents;
	
	void Awake () {
		cam = GameObject.Find("Camera");
	}
	
	void Start () {
		botc = GetComponentInParent<BotController>();
	}
	
	// Update is called once per frame
	void Update () {
		proc = botc.healthCurrent / botc.healthMax;
		if (proc < 0) {
			proc = 0;
		}
		
		if (proc == 0) {
			CountEatPercents();
		}
		else {
			// For example, 30 of 40 health gives ind 0.75 and indb 0.25.
			ind.localScale = new Vector3(proc, 1, 1);
			indb.localScale = new Vector3(1-proc, 1, 1);
		}
		transform.LookAt(cam.transform.position); 
	}
	
	void CountEatPercents () {
		if (botc.eatTimes >= 3) {
			Destroy(gameObject);
			return;
		}
		// eatTimes 1 gives 0.667; the negative x scale on indb draws it back from its moved pivot.
		eatingPercents = (3-botc.eatTimes)/3.0f;
		indb.localPosition = new Vector3(0.5f,0,0);
		indb.localScale = new Vector3(-(eatingPercents),1,1);
		ind.localScale = new Vector3(0,0,0);
	}
}
