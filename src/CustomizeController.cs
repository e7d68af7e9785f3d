/*
 * Applies cosmetic choices (hat, skin texture and jetpack trail) to a character by switching child
 * objects and textures, and tells the hat and trail shop controllers which item is shown so they
 * can refresh a price. Selections are stored as indices into the public arrays, and each Update
 * method hides every option before enabling the chosen one. The selected trail's particle systems
 * are cached so they can be simulated each frame and stopped.
 */
using UnityEngine;

public class CustomizeController : MonoBehaviour {

	
	public static CustomizeController instance;
	
	public bool randomizate;
	
	public GameObject[] availableHats;
	
	public int selectedHat;
	
	public int selectedSkin;
	public int selectedJetpackTrail;
	
	public HatsShopController hatsShopController;
	public TrailsShopController trailsShopController;
	public GameObject[] availableTrails;
	
	public bool rocketTrail;
	public Texture2D[] textures;
	
	public ParticleSystem[] particleSystems;
	public Renderer[] skinChangeRenderers;
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		
		// This runs before the shop references are fetched, so this first call only caches the hat
		// shop instance instead of updating a price.
		UpdateHat(0);
		hatsShopController = HatsShopController.instance;
		trailsShopController = TrailsShopController.instance;
		

		
		for(int i = 0; i < availableTrails.Length;i++) {
			availableTrails[i].SetActive(false);
		}
		
		if(randomizate) {
			// Random.Range with integers excludes the upper bound, so each index stays inside its
			// array.
			UpdateHat(Random.Range(0, availableHats.Length));
			UpdateSkin(Random.Range(0, textures.Length));
			UpdateTrail(Random.Range(0, availableTrails.Length));
		}
		
		
	}
	
	void Update() {
		if(particleSystems != null) {
			for(int i = 0; i < particleSystems.Length; i++) {
				// With the default restart, every frame re-simulates the trail to 10 seconds in,
				// so it shows a fully developed effect regardless of game time.
				particleSystems[i].Simulate(10);
			}
		}
	}
	
	
	public void UpdateHat(int select) {
		selectedHat = select;
		for(int i = 0; i < availableHats.Length; i++) {
			availableHats[i].SetActive(false);
		}
		availableHats[selectedHat].SetActive(true);
		
		if(hatsShopController != null) {
			hatsShopController.UpdatePrice(select);
		}
		else {
			hatsShopController = HatsShopController.instance;	
		}
	}
	
	public void UpdateSkin(int select) {
		selectedSkin = select;
		for(int i = 0; i < skinChangeRenderers.Length;i++) {
			skinChangeRenderers[i].material.mainTexture = textures[select];
		}
	}
	
	public void UpdateTrail(int select) {
		selectedJetpackTrail = select;
		for(int i = 0;i < availableTrails.Length;i++) {
			availableTrails[i].SetActive(false);
		}
		availableTrails[selectedJetpackTrail].SetActive(true);
		// Looks for particle systems on the trail root first and falls back to its children when
		// the root has none.
		particleSystems = availableTrails[selectedJetpackTrail].GetComponents<ParticleSystem>();
		if(particleSystems.Length == 0) {
			particleSystems = availableTrails[selectedJetpackTrail].GetComponentsInChildren<ParticleSystem>();	
		}
		if(trailsShopController != null) {
			trailsShopController.UpdatePrice(select);
		}
		else {
			trailsShopController = TrailsShopController.instance;	
		}
	}
	
	public void OffTrails() {
		for(int i = 0;i < availableTrails.Length;i++) {
			availableTrails[i].SetActive(false);
		}
		if(particleSystems !=null) {
			for(int i = 0;i < particleSystems.Length;i++) {
				particleSystems[i].Stop();
			}
		}
	}
	
	public void ToggleJetpack() {
		if(rocketTrail) {
			rocketTrail = false;
			availableTrails[selectedJetpackTrail].SetActive(false);
		}
		else {
			rocketTrail = true;
			availableTrails[selectedJetpackTrail].SetActive(true);
		}
	}
}
