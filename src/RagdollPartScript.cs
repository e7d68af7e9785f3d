/*
 * When this part hits an object under a different root at a relative speed above 4, it prints a
 * score of 100 times the rounded speed, e.g. 6.4 gives 600.
 */
using UnityEngine;

public class RagdollPartScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }

    void OnCollisionEnter(Collision collision)
    {
        if(transform.root != collision.transform.root)
        {
            if(collision.relativeVelocity.magnitude > 4f)
            {
                int score = 100 * Mathf.RoundToInt(collision.relativeVelocity.magnitude);
                print(gameObject.name + " collided with " + collision.gameObject.name + ", giving score " + score);
            }
        }
    }
}
