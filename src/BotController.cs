/*
 * Drives a roaming animal bot. In Play state, each frame it moves according to its walk or run
 * state and sometimes switches state at random. If tagged Animal, it despawns when far from the
 * player, or, once aggressive, chases and attacks. Health at zero triggers a one-time death that
 * rewards the player and updates a kill counter shared through static fields. Start must run
 * before Update, because Update uses the player transform and squared thresholds that Start sets
 * up. ChangeState keeps the Animator bools in step with state.
 */
using UnityEngine;
using System.Collections;

public class BotController : MonoBehaviour {
	
	public float distToFollow;
	public float distToAttack;
	public float speedAnimal;
	public float healthCurrent;
	public float healthMax;
	public bool agressive;
	public int state;
	public GameObject head;
	public bool moveback;
	public int eatTimes;
	
	private const int AIDLE = 0;
	private const int ARUN = 1;
	private const int AWALK = 2;
	private const int AATTACK = 7;
	
	private float runSpeed;
	private float turnSpeed;
	private bool isded;
	private float punchTime;
	private bool wasPunched;
	private Quaternion origRotation;
	private Animator animator;
	private Animation anim;
	private Rigidbody rb;
	private const int DISTTODESTROYSQR = 14400; //120 meters;
	private bool rt;
	
	private const float DEADTIMER = 30.0f;
	private GameManager gm;
	private Vector3 tv;
	private Quaternion tq;
	private bool fly;
	private float sqrDistToPlayer, dddxy;
	private float inWaterSpeed = 1;

	public bool iNeed;
	
	private Transform trPlayer, trThis;
	
	public int damage = 3;
	public float timeAttack = 1.5f;
	public PlayerController plc;
	
	private int tmp_s;
	private float dedtimer;
	
	public static float lastAD = -1; //Last Animal Death
	public static float deathCounter = -1;
	
	void Awake() {
		animator = GetComponent<Animator>();
		anim = GetComponent<Animation>();
		rb = GetComponent<Rigidbody>();
		animator.SetBool("walk",true);
	}
	
	void Start () {
		gm = GameObject.Find("GameManager").GetComponent<GameManager>();
		plc = gm.GetComponent<PlayerController>();
		
		trPlayer = plc.player.transform;
		trThis = this.transform;
		
		dedtimer = DEADTIMER;
		healthCurrent = healthMax;
		// Both thresholds are squared so they can be compared with sqrMagnitude without a square
		// root, e.g. distToAttack 2 becomes 4.
		distToFollow = distToFollow * distToFollow;
		distToAttack = distToAttack * distToAttack;
	}
	
	void OnEnable () {	
		state = AWALK;
		animator.SetBool ("walk",true);
	}
	
	void ChangeState (int a) {
		state = a;
		if (state == AIDLE) {
			animator.SetBool("attack",false);
			animator.SetBool("walk",false);
		}
		else if (state == ARUN) {
			animator.SetBool("walk",true);
			animator.SetBool("attack",false);
		}
		else if (state == AWALK) {
			animator.SetBool("walk",true);
			animator.SetBool("attack",false);
		}
		else if (state == AATTACK) {
			animator.SetBool("attack",true);
			// Setting AATTACK only raises the attack flag; the coroutine lowers it again 0.2 s
			// later.
			StartCoroutine(EndAttackAnimation ());
		}
	}
	
	public void InWaterUpdate(float speed) {
		inWaterSpeed = speed;
		animator.speed = speed;
	}
	
	IEnumerator EndAttackAnimation () {
		yield return new WaitForSeconds(0.2f);
		animator.SetBool("attack",false);
		yield return null;
	}
	
	void CheckFinitAnimations () {
		if (animator.GetBool("attack")) {
			animator.SetBool("attack",false);
		}
	}
	
	void Update () {
		if (gm.gameState == GameManager.GameState.Play) {
			if (!isded) {
				if (healthCurrent > 0) {
					// While wasPunched is set, all movement and AI below is skipped.
					if (!wasPunched) {
						if (healthCurrent < healthMax) {
							agressive = true;
						}
						if (state == ARUN) {
							transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime , 0);
							if (!moveback) transform.position += transform.forward * runSpeed * 5 * inWaterSpeed * Time.deltaTime;
							else transform.position -= transform.forward * runSpeed * 5 * inWaterSpeed * Time.deltaTime;
						}
						else if (state == AWALK) {
							transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turnSpeed * Time.deltaTime , 0);
							if (!moveback) transform.position += transform.forward * runSpeed * 3 * inWaterSpeed * Time.deltaTime;
							else transform.position -= transform.forward * runSpeed * 3 * inWaterSpeed * Time.deltaTime;
						}
						
						// Every 12th frame a value from 1 to 79 is drawn: 1 switches to run, 2 to
						// walk, and any other value keeps the current state.
						if (Time.frameCount % 12 == 0) {
							tmp_s = Random.Range(1,80);
							if (tmp_s == 0) {
								ChangeState(AIDLE);
							}
							else if (tmp_s == 1) {
								ChangeState (ARUN);
							}
							else if (tmp_s == 2) {
								ChangeState (AWALK);
							}
						}
						
						if (gameObject.CompareTag("Animal")) {
							sqrDistToPlayer = (trThis.position - trPlayer.position).sqrMagnitude;
							// Both sides are squared distances, so no square root is needed.
							if (sqrDistToPlayer > DISTTODESTROYSQR && !iNeed) {
								Destroy (gameObject);
							}
						
							if (sqrDistToPlayer < distToFollow && agressive) {
								runSpeed = speedAnimal;
								transform.rotation = Quaternion.LookRotation(trPlayer.position - transform.position, Vector3.up);
								tq = transform.rotation;
								
								// With moveback the bot faces away and steps backward, so it still
								// closes in on the player.
								if (!moveback) {
									transform.rotation = Quaternion.Euler (0, tq.eulerAngles.y, 0);
								}
								else {
									transform.rotation = Quaternion.Euler (0, tq.eulerAngles.y + 180, 0);
								}
								
								// Because distToAttack is squared, 0.75 here means about 87% of
								// the raw attack distance.
								if (sqrDistToPlayer < distToAttack*0.75f) {
									ChangeState(AATTACK);
								}
								// timeAttack counts down by frame time and resets to 1.5 s, so
								// damage can land at most once per interval.
								if (timeAttack <= 0) {
									tmp_s = 0;
									timeAttack = 1.5f;
									if (tmp_s == 0) {
										// Damage is measured from the head, not the body, against
										// the same squared attack distance.
										if ((head.transform.position - trPlayer.position).sqrMagnitude < distToAttack) {
											print ("DAMAGE");
											plc.ApplyDamage(damage);
											GameObject.Find("FadeRed").GetComponent<FadeRed>().StartFade();
											ChangeState(AATTACK);
										}
									}
									else if (tmp_s == 1) {
										if (sqrDistToPlayer < distToAttack*2) {
											ChangeState(AWALK);
										}
									}
									
									if (sqrDistToPlayer > distToAttack*2) {
										ChangeState(ARUN);
									}
								}
								else {
									timeAttack -= Time.deltaTime;
								}
								
								if (sqrDistToPlayer < distToAttack*0.75f) {
									// Inside attack range the bot slows to a quarter of its speed
									// instead of overrunning the player.
									runSpeed = speedAnimal/4;
								}
								else {
									runSpeed = speedAnimal;
								}
							}
							else {
								runSpeed = speedAnimal;
							}
						}
					}
				}
				else if (!gameObject.CompareTag("Comp")) {
					// isded makes this branch run once; objects tagged Comp never die here.
					isded = true;
					animator.SetBool("dead",true);
					tag = "food";
					plc.KilledAlien();
					// Gives a 25% chance to drop oxygen at the body.
					if (Random.value > 0.75f) {
						Instantiate(GameManager.instance.oxygen, transform.position, Quaternion.identity);
					}
					gm.playerInfo.XP += 35;
					gm.playerInfo.xpCurrency += 35;
					Destroy (gameObject, 3f);
					
					plc.gameObject.GetComponent<MissionManager>().killCurrent++;
					deathCounter++;
				}
				
				// deathCounter is shared by all bots. Above 3, it resets to 0 if more than 120 s
				// have passed since lastAD; otherwise it drops by one.
				if (deathCounter > 3) {
					print ("deathcounter");
					if (Time.time - lastAD > 120f) {
						print ("deathcounter+ "+(Time.time - lastAD).ToString());
						lastAD = Time.time;
						deathCounter = 0;
					}
					else {
						print ("deathcounter- "+(Time.time - lastAD).ToString());
						deathCounter--;
					}
				}
			}
		}
		else {
			// Outside Play state, dedtimer counts down from 30 s, and destruction is scheduled
			// once it goes negative.
			dedtimer -= Time.deltaTime;
			if (dedtimer < 0) {
				Destroy(gameObject, 3f);
			}
		}
	}
	
	public void Punch (Transform source, float force) {
		punchTime = Time.time;
		wasPunched = true;
		origRotation = transform.rotation;
		// Pushes away from the source, tilted upward, and scales by mass so the resulting
		// acceleration does not depend on mass.
		rb.AddForce ((transform.position - source.position + (Vector3.up)).normalized * force * rb.mass);

	}
}
