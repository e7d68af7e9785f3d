/*
 * Forwards trigger enter and exit by objects tagged Player to PlayerController.instance, passing
 * this object on enter.
 */
using UnityEngine;

public class OxygenBehaviour : MonoBehaviour
{
    PlayerController player;

    void Start()
    {
        player = PlayerController.instance;
    }

    void Update()
    {

    }

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            player.OxygenTriggerEnter(gameObject);
        }
    }
    private void OnTriggerExit(Collider col)
    {
        if (col.CompareTag("Player"))
        {
            player.OxygenTriggerExit();
        }
    }
}
