/*
 * Keeps this object above the player at its starting height, pitched 90° about X so it faces
 * straight down, and turns it with the player's yaw.
 */
using UnityEngine;

public class RadarCamPos : MonoBehaviour
{
    Transform player;
    float height;
    // Use this for initialization
    void Start()
    {
        player = RealPlayerController.instance.transform;
        // Captured once, so the height set in the scene stays fixed.
        height = transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        Vector3 pos = player.position;
        pos.y = height;
        transform.position = pos;

        pos = Vector3.right * 90 + player.eulerAngles.y * Vector3.up;
        transform.rotation = Quaternion.Euler(pos);
    }
}
