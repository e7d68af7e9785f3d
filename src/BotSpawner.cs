using UnityEngine;

public class BotSpawner : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		// GetComponentsInChildren also includes this object's own transform.
		spawnPoints = GetComponentsInChildren<Transform>();
	}

	Transform[] spawnPoints;
	
	// Update is called once per frame
	void Update()
	{
	}
}
