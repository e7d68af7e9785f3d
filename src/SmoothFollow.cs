/*
 * Third-person camera. Each frame it sits distance units behind the target along a smoothed yaw
 * and eases its height toward the target height plus height at heightDamping. It then turns to
 * face a point blended from its own forward toward the target.
 */
using UnityEngine;

public class SmoothFollow : MonoBehaviour
{
    [SerializeField]
    public Transform target;

    [SerializeField]
    private float rotationDamping;

    [SerializeField]
    private float heightDamping;

    [SerializeField]
    private float distance = 10.0f;

    [SerializeField]
    private float height = 5.0f;

    private void Start()
    {

    }

    private void Update()
    {
        if (!target)
            return;

        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;

        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;

        // Yaw catches up at a fixed rate of 50 per second. LerpAngle clamps t at 1, so any frame
        // longer than 0.02 s snaps straight to the target yaw.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, 50.0f * Time.deltaTime);
        currentHeight = Mathf.Lerp(currentHeight, wantedHeight, heightDamping * Time.deltaTime);

        Quaternion currentRotation = Quaternion.Euler(0, currentRotationAngle, 0);

        Vector3 pos = target.position - (currentRotation * Vector3.forward * distance);
        transform.position = new Vector3(pos.x, currentHeight, pos.z);

        Vector3 tempPos = Vector3.Lerp(transform.forward + transform.position, target.position, 10.0f * Time.deltaTime);

        transform.LookAt(tempPos);
    }
}
