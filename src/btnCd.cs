/*
 * Cooldown overlay for a skill button. While the timer runs, the parent Button is locked and the
 * Image fill shows the remaining fraction. Afterwards the button unlocks only if the player has
 * enough energy and rage.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnCd : MonoBehaviour {
	public float timer;
    public float startTimer;
    public int water;
    public int  energy;
    public PlayerController pl;
    void Start () {
        pl = GameObject.Find("GameManager").GetComponent<PlayerController>();
    }

    void OnDisable() {
        lastDisableTime = Time.time;
        wasDisabled = true;
    }

    /// <summary>
    /// Time spent disabled is subtracted, so the cooldown keeps running while hidden; for example,
    /// 5 s left and 3 s hidden resumes at 2 s.
    /// </summary>
    void OnEnable() {
        if (wasDisabled) {
            wasDisabled = false;
            timer -= Time.time - lastDisableTime;
        }
    }

    public float CD_multiplier = 1f;
    private float lastDisableTime;
    private bool wasDisabled;

	void Update () {
		if(timer > 0){
            GetComponent<Image>().enabled = true;
            timer -= Time.deltaTime;
            transform.parent.GetComponent<Button>().interactable = false;
		}else{
            if(pl.energyCurrent >= energy && pl.rageCurrent>= water)
            transform.parent.GetComponent<Button>().interactable = true;
            else
            transform.parent.GetComponent<Button>().interactable = false;

        }
        GetComponent<Image>().fillAmount = (timer / startTimer);
	}
    public void SetTimer(float xTime) {
        // CD_multiplier scales the duration, and startTimer is also the fill denominator.
        startTimer = xTime * CD_multiplier;
        timer = startTimer;
    }
}
