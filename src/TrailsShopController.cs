/*
 * Trail shop view. Enabling it hides the joystick, turns off SmoothFollow on the main camera and
 * previews the selected trail. While it stays enabled, the camera eases toward the trailsShopCam
 * pose. Disabling it restores the joystick and the follow camera, and removes the rocket trail
 * unless the player is on the jetpack.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrailsShopController : MonoBehaviour
{
    public static TrailsShopController instance;
    public Text price;
    private Vector3 prevPos;
    private Quaternion prevRot;
    public Transform cam;
    SmoothFollow smoothFollow;
    Transform trailsShopCam;
    bool setCam;

    GameObject joystick;

    void Awake()
    {
        instance = this;
        cam = Camera.main.transform;
        trailsShopCam = GameObject.Find("trailsShopCam").transform;
        smoothFollow = cam.GetComponent<SmoothFollow>();
        joystick = GameObject.Find("Single Joystick");
    }

    private void Update()
    {
        // Covers a tenth of the remaining gap each frame, so after 10 frames it is about 65% of
        // the way (1 - 0.9^10); the speed depends on frame rate.
        cam.position = Vector3.Lerp(cam.position, trailsShopCam.position, 0.1f);
        cam.rotation = Quaternion.Lerp(cam.rotation, trailsShopCam.rotation, 0.1f);
    }

    public void OnEnable()
    {
        joystick.SetActive(false);
        smoothFollow.enabled = false;
        CustomizeController.instance.UpdateTrail(GameManager.instance.selectedTrail);
    }

    public void OnDisable()
    {
        joystick.SetActive(true);
        smoothFollow.enabled = true;
        if (!PlayerController.instance.isJetpack)
        {
            if (CustomizeController.instance.rocketTrail)
            {
                CustomizeController.instance.OffTrails();
            }
        }
    }

    public void UpdatePrice(int number)
    {
        price.text = GameManager.instance.trailsPrices[number].ToString();
    }
}
