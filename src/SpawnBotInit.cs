/*
 * Drives its child spawners in round-robin. Each frame it advances a cursor through step spawners,
 * wrapping at the end, and asks a spawner to create a bot only when its squared distance to the
 * player is between 900 and 14400, that is 30 to 120 units.
 */
using UnityEngine;

public class SpawnBotInit : MonoBehaviour {


	
	public float dist;
	public int step;
	public SpawnBot[] spawns;
	Vector3[] vspawns;
	GameObject[] gospawns;
	Transform playertr;
	float d;
	float timer;
	float t;	
	int x, n;
	int rnd;
	/// <summary>
	/// The default table has six forest-only, non-food entries of equal weight, so a forest spawner
	/// picks each one time in six.
	/// </summary>
	public BotToSpawn[] botsToSpawn = new BotToSpawn[] {
		new BotToSpawn("Alien-1", 1)
		, new BotToSpawn("Alien-2", 1)
		, new BotToSpawn("Alien-3", 1)
		, new BotToSpawn("Alien-4", 1)
		, new BotToSpawn("Alien-5", 1)
		, new BotToSpawn("Alien-6", 1)
	};


	int dhi = 14400;
	int dlow = 900;
	void Awake() {
	}
	void Start () {
		if (Application.loadedLevelName == "menu") {
			gameObject.SetActive(false);
		}
		if (GameObject.Find("Player") == null) {
			// With no Player, step 0 keeps Update away from the arrays, which are never filled.
			step = 0;
			return;
		} 
		playertr = GameObject.Find("Player").transform;
		spawns = GetComponentsInChildren<SpawnBot>();
		n = spawns.Length-1;
		vspawns = new Vector3[spawns.Length];
		for ( int n = 0; n < spawns.Length; n++) {
			vspawns[n] = spawns[n].transform.position;
		}
		gospawns = new GameObject[spawns.Length];
		for ( int n = 0; n < spawns.Length; n++ ) {
			gospawns[n] = spawns[n].gameObject;
		}
	}

	void Update () {
		for (int i = 0; i < step; i++) {
			x ++;
			if ( x >= spawns.Length) {
				x = 0;
			}
			d = ( vspawns[x] - playertr.position ).sqrMagnitude;
			if ( d < dhi&& d > dlow) {
				spawns[x].CreateBot();
			}
		}
 	}
}
