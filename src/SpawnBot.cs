/*
 * Spawns one bot at this marker when SpawnBotInit asks. Start hides the marker's mesh, reads the
 * bot table from SpawnBotInit, marks which entries fit this spot (village or forest) and sums
 * their weights. CreateBot then draws a weighted random entry and instantiates its prefab from
 * Resources/Prefabs under BotsContainer, skipping the spawn when something is already too close.
 */
using UnityEngine;

public class SpawnBot : MonoBehaviour {
	PlayerController plc;
	Transform pl;
	float d;
	float md;
	float t;
	float timer;
	int max;
	GameObject g;
	int rnd;
	float dhi;
	float dlow;
	Transform trBots;
	public bool isFish, isBird;
	GameObject[] Foods;
	public bool isInsideVillage;
	SpawnBotInit spawnBotInit;
	bool[] AvailableBots;
	int AllChances;
	Terrain terrain;
	TerrainData terrainData;
	BotToSpawn botToSpawn;
	void Start () {
		// Without a GameManager the spawner sets nothing up.
		if (GameObject.Find("GameManager") == null) {
			return;
		}
		plc = GameObject.Find("GameManager").GetComponent<PlayerController>();
		max = 60;

		timer = 1;

		dhi = 240 * 60;
		dlow = 15 *60;
		trBots = GameObject.Find("BotsContainer").transform;
		pl = GameObject.Find("Player").transform;
		Destroy(GetComponent<MeshRenderer>());
		Destroy(GetComponent<MeshFilter>());
		// Markers placed below a height of -100 are flagged as fish spawners.
		if (transform.position.y < -100f) {
			isFish = true;
		}

		spawnBotInit = FindObjectOfType<SpawnBotInit>();

		AvailableBots = new bool[spawnBotInit.botsToSpawn.Length];
		SetBotAvailability();
	}

	private void SetBotAvailability()
	{
		for(int i = 0; i < AvailableBots.Length; i++)
		{
			AvailableBots[i] = false;
			if (isInsideVillage)
			{
				if (spawnBotInit.botsToSpawn[i].Village)
				{
					AvailableBots[i] = true;
				}
			}
			else
			{
				if (spawnBotInit.botsToSpawn[i].Forest)
				{
					AvailableBots[i] = true;
				}
			}
			if (AvailableBots[i])
			{
				AllChances += spawnBotInit.botsToSpawn[i].ChanceWeight;
			}
		}
	}
	
	public void CreateBot () {
		float y = 0.1f;

		// Weighted pick: each available entry subtracts its weight until rnd falls below zero.
		// With three available weights of 1 (AllChances 3) and rnd 1, the first entry leaves 0 and
		// the second leaves -1, so the second is chosen. Unavailable entries subtract nothing.
		int rnd = UnityEngine.Random.Range(0, AllChances);
		int i = 0;
		while (rnd >= 0)
		{
			if (AvailableBots[i])
			{
				rnd-=spawnBotInit.botsToSpawn[i].ChanceWeight;
			}
			if (rnd < 0)
			{
				botToSpawn = spawnBotInit.botsToSpawn[i];
			}
			i++;
		}
		
		if (!botToSpawn.isFoodOrWater) {

			plc.animals = plc.GetAnimalsOnScene();
			// Creatures are capped at 60 on the scene. A new one appears only if the nearest
			// active one is more than about 9.5 units away (90 squared), and objects within 0.001
			// squared units are ignored.
			if (plc.animals.Count >= 0 && plc.animals.Count < max) {
				md = 9999999f;
				for ( int n = 0; n < plc.animals.Count; n++) {
					if (plc.animals[n].activeSelf) {
						d = (plc.animals[n].transform.position - transform.position ).sqrMagnitude;
						if (d > 0.001f && d < md) {
							md = d;
						}
					}
				}
				if (md > 90f) {
					g = Instantiate(Resources.Load("Prefabs/" + botToSpawn.NameInResources) as GameObject, transform.position + new Vector3(0, y,0 ), Quaternion.Euler(0, UnityEngine.Random.Range(0,359),0));
					g.transform.SetParent(trBots);
					g.name = botToSpawn.NameInResources;
				}
			}
			
		} else {
			Foods = GameObject.FindGameObjectsWithTag("food");
			md = 9999999f;
			for (int n = 0;n < Foods.Length; n++) {
				// Food and water use horizontal distance only, so a spawn needs every food and
				// water object to be more than about 2.2 units away (5 squared).
				d = new Vector2( Foods[n].transform.position.x   - transform.position.x   ,Foods[n].transform.position.z   - transform.position.z  ).sqrMagnitude;
				if (d < md) {
					md = d;
				}
			}
			Foods = GameObject.FindGameObjectsWithTag("water");
			for (int n = 0;n < Foods.Length; n++) {
				d = new Vector2( Foods[n].transform.position.x   - transform.position.x   ,Foods[n].transform.position.z   - transform.position.z  ).sqrMagnitude;
				if (d < md) {
					md = d;
				}
			}
			if (md > 5) {
				g = Instantiate(Resources.Load("Prefabs/" + botToSpawn.NameInResources) as GameObject, transform.position, Quaternion.Euler(0, UnityEngine.Random.Range(0,359),0));
				g.transform.SetParent(trBots);
				g.name = botToSpawn.NameInResources;
			}
		}
	}
}
