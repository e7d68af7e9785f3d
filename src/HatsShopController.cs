/*
 * Drives the hat shop view while its object is enabled. On enable it hides the joystick, stores
 * the customization model's pose, places the model two units above PlayerController.stPos and
 * turns SmoothFollow off. Each frame it eases the main camera toward the hatsShopCam transform,
 * and on disable it restores the pose, joystick and follow.
 */
using UnityEngine;
using UnityEngine.UI;

public class HatsShopController : MonoBehaviour
{
    public static HatsShopController instance;

    public Text price;

    Vector3 prevPos;
    Quaternion prevRot;

    public Transform cam;
    SmoothFollow smoothFollow;
    Transform hatsShopCam;

    Vector3 restorePos;
    Quaternion restoreRot;
    bool setCam;

    CustomizeController customizeController;

    GameObject joystick;

    private void Awake()
    {
        instance = this;
        cam = Camera.main.transform;
        hatsShopCam = GameObject.Find("hatsShopCam").transform;
        smoothFollow = cam.GetComponent<SmoothFollow>();
        joystick = GameObject.Find("Single Joystick");
    }
    private void Update()
    {
        // Lerping by 0.1 closes 10% of the remaining gap per frame, without deltaTime, so the move
        // speed depends on frame rate and continues while timeScale is 0.
        cam.position = Vector3.Lerp(cam.position, hatsShopCam.position, 0.1f);
        cam.rotation = Quaternion.Lerp(cam.rotation, hatsShopCam.rotation, 0.1f);
    }
    public void OnEnable()
    {
        joystick.SetActive(false);
        customizeController = CustomizeController.instance;
        restorePos = customizeController.transform.position;
        restoreRot = customizeController.transform.rotation;
        customizeController.transform.position = PlayerController.instance.stPos.position + 2 * Vector3.up;
        customizeController.transform.rotation = PlayerController.instance.stPos.rotation;
        smoothFollow.enabled = false;
        customizeController.UpdateHat(GameManager.instance.selectedHat);
    }
    public void OnDisable()
    {
        joystick.SetActive(true);
        customizeController.transform.position = restorePos;
        customizeController.transform.rotation = restoreRot;
        smoothFollow.enabled = true;
    }
    public void UpdatePrice(int number)
    {
        price.text = GameManager.instance.hatsPrices[number].ToString();
    }

}
