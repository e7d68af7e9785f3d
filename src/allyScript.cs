/*
 * Drives one herd animal each frame. As an ally it chases and rams a nearby aggressive animal
 * while the player is within 20 units, and otherwise follows the player. As a non-ally it wanders
 * at random around its spawn point. The trigger callbacks supply the enemy target, InWaterUpdate
 * scales both movement and animation speed, and collisions with other allies push it back.
 */
using UnityEngine;

public class allyScript : MonoBehaviour {
   public bool isAlly;
   public bool needFight;
   public bool isWoman;
   public int lvlNeed;
   public float turnSpeed;
   bool changeRot;
   bool changeStand;
   bool changeWalkRot;
   public Animation anim;
   GameObject pl;
   GameObject enemy;
   public float damage;
   Vector3 startPos;
   public Texture[] horseTexture;
   public string[] stayAnims;
   public bool iFuckedWithYou;
   public bool iAmYourChild;
   public GameObject plane;
   float inWaterSpeed = 1;
	// Use this for initialization
	void Start () {
		pl = GameObject.Find ("Player");
        
		anim  = GetComponentInChildren<Animation>();
		startPos = transform.position;
		// Random.Range with int bounds excludes the maximum, so part is 0 or 1, and the animal
		// starts standing or walking with equal odds.
		int part = Random.Range(0, 2);
		if (part == 0)
			changeStand = false;
		
		if (part == 1)
			changeStand = true;
        // A child starts with the breeding flag already set and is drawn at 0.6 scale.
        if (iAmYourChild) {
            iFuckedWithYou = true;
            transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
        }
	}
	void Update () {
		// Pitch and roll are cleared each frame so the animal stays upright whatever the physics
		// does.
		transform.eulerAngles = new Vector3 (0, transform.eulerAngles.y, 0);
		if(isAlly){
            if (plane.activeInHierarchy)
                plane.SetActive(false);
            // Pursuit happens only while the player is within 20 units; otherwise the outer else
            // keeps the animal following the player.
            if (enemy != null && Vector3.Distance(transform.position, pl.transform.position) < 20) {
                if (enemy.GetComponent<BotController>().agressive && enemy.GetComponent<BotController>().healthCurrent>0) {
                    transform.rotation = Quaternion.LookRotation(enemy.transform.position - transform.position, Vector3.up);
                    if (Vector3.Distance(transform.position, enemy.transform.position) > 3) {
                        anim.CrossFade("run");
                        // Chase speed is 1.7 × 6 = 10.2 units per second, times inWaterSpeed.
                        transform.position += transform.forward * 1.7f * 6 * inWaterSpeed * Time.deltaTime;
                    } else {
                        anim.CrossFade("ramAttack");
                        // Damage is rolled per frame over values 0 to 99, so about one ramming
                        // frame in 100 deals damage.
                        int hitRoll = Random.Range(0, 100);
                        if (hitRoll == 0) {
                            enemy.GetComponent<BotController>().healthCurrent -= damage;
                        }
                    }
                } else {
                    // Dropping a dead or non-aggressive target lets OnTriggerStay pick up a new
                    // one.
                    enemy = null;
                    // The look target is the player's position flattened to this animal's height,
                    // so it turns only around the vertical axis.
                    transform.rotation = Quaternion.LookRotation(new Vector3(pl.transform.position.x, transform.position.y, pl.transform.position.z)
                    - transform.position, Vector3.up);
                    // Beyond 8 units it runs toward the player; closer, it plays a random stay
                    // animation unless eat or idle is already playing.
                    if (Vector3.Distance(transform.position, pl.transform.position) > 8f) {
                        transform.position += transform.forward * 1.7f * inWaterSpeed * 6 * Time.deltaTime;
                        anim.CrossFade("run");
                    } else if (!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
                        anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length )]);
                }
            } else {
                transform.rotation = Quaternion.LookRotation(new Vector3(pl.transform.position.x, transform.position.y, pl.transform.position.z) 
                - transform.position, Vector3.up);
                if (Vector3.Distance(transform.position, pl.transform.position) > 8f) {
                    anim.CrossFade("run");
                    transform.position += transform.forward * 1.7f * inWaterSpeed * 6 * Time.deltaTime;
                } else if (!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
                    anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length)]);
            }
		}else{
			// The range is 0..200, and each end has a 1 in 201 chance per frame of switching
			// between standing and walking, so each state lasts many frames.
			int a = Random.Range(0, 201);
			if(a == 0)
				changeStand = false;
			if(a == 200)
                changeStand = true;
			if(changeStand){
				int b = Random.Range(0, 201);
				if(b == 0)
					changeRot = false;
				if(b == 200)
					changeRot = true;
				int c = Random.Range(0, 201);
				if(c == 0)
					changeWalkRot = false;
				if(c == 200)
					changeWalkRot = true;
				// While turning is on, the heading drifts at turnSpeed degrees per second, with
				// the direction chosen by changeRot.
				if(changeWalkRot == true){
					if(changeRot == true){
				        transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime, 0);
					}else{
						transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * Time.deltaTime, 0);
					}
				}
                if (anim == null)
                    print("sd");
                anim.Play("walk");

				// Wandering moves at 1 unit per second times inWaterSpeed.
				transform.position += transform.forward * inWaterSpeed * Time.deltaTime;
				// Once the animal is more than 10 units from where it spawned, an extra turn at
				// twice turnSpeed bends its path.
				if(Vector3.Distance(transform.position, startPos) > 10){
					transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y - turnSpeed * 2 * Time.deltaTime, 0);
				}
			}else{
				if(!anim.IsPlaying("eat") && !anim.IsPlaying("idle"))
					anim.CrossFade(stayAnims[Random.Range(0, stayAnims.Length )]);
			}
		}
	}
    /// <summary>
    /// A speed of 1 is normal; the same factor scales movement and every animation state's
    /// playback.
    /// </summary>
    public void InWaterUpdate(float speed) {
        inWaterSpeed = speed;
        foreach (AnimationState state in anim) state.speed = speed;
    }
   void OnCollisionEnter(Collision coll){
		if(coll.gameObject.CompareTag("ally")){
			// Pushes itself away with the reversed collision impulse when it bumps another ally.
			GetComponent<Rigidbody>().AddForce(coll.impulse * -1);
		}
	}
	void OnTriggerStay(Collider coll){
		if(isAlly){
			if(coll.CompareTag("Animal")){
				// Keeps the first animal found; later ones are ignored until enemy is cleared.
				if(enemy == null)
				enemy = coll.gameObject;
			}
		}
	}
	void OnTriggerExit(Collider coll){
		if(isAlly){
			if(coll.CompareTag("Animal")){
				// Leaving any Animal trigger clears the target, even if that animal was not the
				// current enemy.
				enemy = null;
			}
		}
	}
}
