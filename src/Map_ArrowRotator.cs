using UnityEngine;

public class Map_ArrowRotator : MonoBehaviour
{
    Transform playerTransform;
    // Use this for initialization
    void Start()
    {
        playerTransform = GameObject.Find("Player").transform;
    }

    // Update is called once per frame
    void Update()
    {
        // Rotates around Y only; the added 180 flips the arrow to face the other way.
        transform.eulerAngles = new Vector3(0, playerTransform.eulerAngles.y + 180, 0);

    }
}
