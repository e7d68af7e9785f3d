/*
 * Self-expiring slam effect: each enable plays its particles and sets a deadline timeToDisable
 * seconds ahead, after which it turns itself off. Each Animal-tagged collider entering its trigger
 * has its health zeroed, gets a punch of 20 and adds one to the slam kill count.
 */
using UnityEngine;

public class SlamObject : MonoBehaviour
{
    ParticleSystem particle;
    float enableTime;
    public float timeToDisable = 3f;

    void Awake()
    {
        particle = GetComponentInChildren<ParticleSystem>();
    }

    void OnEnable()
    {
        enableTime = Time.time + timeToDisable;
        particle.Play();
    }

    void Update()
    {
        if (Time.time > enableTime)
        {
            gameObject.SetActive(false);
            particle.Stop();
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Animal"))
        {
            BotController bc = col.GetComponent<BotController>();
            bc.healthCurrent = 0;
            bc.Punch(transform, 20f);
            PlayerController.instance.currentSlamKilledAliens++;
        }
    }
}
