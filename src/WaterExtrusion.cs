/*
 * Makes the parent of this trigger collider float. Start decides once whom to notify: the parent's
 * BotController, else its allyScript, else the PlayerController singleton. Entering a water-tagged
 * trigger calls that owner's InWaterUpdate with 0.5 and starts a coroutine that samples the
 * surface height into yPos every 0.2 s. Leaving calls it with 1 and stops the sampling. While
 * inside, OnTriggerStay pushes the parent Rigidbody up whenever it sits below yPos plus
 * floatHeight, damped by its vertical speed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterExtrusion : MonoBehaviour
{
    public float floatHeight = 1f;
    public float bounceDamp = 0.05f;

    Rigidbody rb;
    /// <summary>
    /// Surface height used for lift; it keeps its last value after sampling stops.
    /// </summary>
    public float yPos;
    AnimalType animType;
    Coroutine currentCoroutine;

    BotController botController;
    allyScript ally;
    PlayerController player;

    void Start()
    {
        botController = transform.parent.GetComponent<BotController>();
        rb = transform.parent.GetComponent<Rigidbody>();

        if(botController != null)
        {
            // Checked in the order bot, ally, player. If none is found, animType stays None and
            // the enter and exit switches do nothing.
            animType = AnimalType.Bot;
        }
        else
        {
            ally = transform.parent.GetComponent<allyScript>();

            if(ally != null)
            {
                animType = AnimalType.Ally;
            }
            else
            {
                // The player comes from the singleton, not from the parent.
                player = PlayerController.instance;

                if (player != null)
                {
                    animType = AnimalType.Player;
                }
                    
            }
        }
    }

    void OnTriggerEnter(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(0.5f);
                    break;

                case AnimalType.Bot:
                    botController.InWaterUpdate(0.5f);
                    break;

                case AnimalType.Ally:
                    ally.InWaterUpdate(0.5f);
                    break;
            }

            // Seeded with the entry height, then refined to the surface by the coroutine. A sampling
            // left running from an overlapping water volume is stopped first.
            yPos = transform.position.y;
            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
            currentCoroutine = StartCoroutine(CheckWaterLevel());

        }
    }

    void OnTriggerExit(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            switch (animType)
            {
                case AnimalType.Player:
                    player.InWaterUpdate(1f);
                    break;

                case AnimalType.Bot:
                    botController.InWaterUpdate(1f);
                    break;

                case AnimalType.Ally:
                    ally.InWaterUpdate(1f);
                    break;
            }

            if (currentCoroutine != null)
            {
                StopCoroutine(currentCoroutine);
            }
        }
    }

    void OnTriggerStay(Collider col)
    {
        if (col.gameObject.CompareTag("water"))
        {
            // iPos is 1 at the surface height, grows by 1 for each floatHeight of depth and
            // reaches 0 at floatHeight above it; e.g. floatHeight 1, yPos 5 and y 4.5 give 1.5.
            float iPos = 1f - ((transform.position.y - yPos) / floatHeight);

            if (iPos > 0f && rb != null)
            {
                // Lift is weight times (iPos minus damped vertical speed). At the surface and at
                // rest it equals the weight, so the body settles there; rising at 2 with
                // bounceDamp 0.05 takes 0.1 off iPos.
                Vector3 liftForce = -Physics.gravity * (iPos - rb.velocity.y * bounceDamp) * rb.mass;
                rb.AddForce(liftForce);
            }
            else if(rb == null)
            {
                // A missing Rigidbody is looked up again, and no force is applied that frame.
                rb = transform.parent.GetComponent<Rigidbody>();
            }
        }
    }

    IEnumerator CheckWaterLevel()
    {
        while (true)
        {
            // The ray covers 2 above to 1 below on the Water layer only. A miss keeps the last
            // surface height.
            if (Physics.Raycast(transform.position + Vector3.up * 2f, Vector3.down, out RaycastHit raycast, 3f, 1 << LayerMask.NameToLayer("Water")))
            {
                yPos = raycast.point.y;
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    enum AnimalType
    {
        None,
        Player,
        Bot,
        Ally
    }
}
