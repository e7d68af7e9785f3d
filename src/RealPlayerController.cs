/*
 * Handles the player body's ground contact and the slam landing. Each frame it casts down from 30
 * above on layer mask 4096 and lifts the body onto the hit if it has sunk below it. If nothing is
 * hit and the body falls under -4, it is returned to PlayerController.instance.stPos. During a
 * slam (pc.slam), RaycastSlam or a terrain collision sets slamPoint and calls Slam, which ends the
 * slam, moves the body and shows the pooled slam object there. InAir and Walking switch the
 * capsule between 1.5 times and its original size.
 */
using UnityEngine;

public class RealPlayerController : MonoBehaviour
{
    public static RealPlayerController instance;
    private PlayerController pc;
    public GameObject slamObjectPrefab;
    public GameObject jetpack;
    public Rigidbody head;

    [Header("Positions")]
    public Transform followCam;
    public Transform trForward, trCenter, trJump;

    Vector3? slamPoint;
    GameObject slamObject;

    private CapsuleCollider capsule;
    private float originCapsuleHeight;
    private float originCapsuleRadius;

    private Animation anim;
    private Animator animator;

    float lastDistance = Mathf.Infinity;

    private void Awake()
    {
        // Single-instance handle; the last object to wake overwrites it.
        instance = this;
    }

    public void HeadPunch()
    {
        if (head != null)
            head.AddExplosionForce(100f, transform.position + transform.forward, 5f);
    }

    void Start()
    {
        pc = PlayerController.instance;
        // One slam object is created here and reused by every Slam, which moves and reactivates
        // it.
        slamObject = Instantiate(slamObjectPrefab);
        slamObject.SetActive(false);
        anim = GetComponent<Animation>();
        animator = GetComponent<Animator>();
        capsule = GetComponent<CapsuleCollider>();
        // The original size is cached here, so InAir and Walking work only after Start; e.g.
        // height 2 becomes 3 in the air.
        originCapsuleHeight = capsule.height;
        originCapsuleRadius = capsule.radius;
    }

    public void InAir()
    {
        capsule.height = originCapsuleHeight * 1.5f;
        capsule.radius = originCapsuleRadius * 1.5f;
    }

    public void Walking()
    {
        capsule.height = originCapsuleHeight;
        capsule.radius = originCapsuleRadius;
    }

    void Update()
    {
        RaycastHit hitSnap;
        Ray rSnap = new Ray(transform.position + Vector3.up * 30, Vector3.down);
        Debug.DrawRay(rSnap.origin, rSnap.direction);
        Physics.Raycast(rSnap, out hitSnap, Mathf.Infinity, 4096);

        if (hitSnap.collider != null)
        {
            if (transform.position.y < hitSnap.point.y)
            {
                transform.position = hitSnap.point;
            }
        }
        else
        {
            if(transform.position.y < -4f)
            {
                transform.position = PlayerController.instance.stPos.position;
            }
        }
    }

    public void RaycastSlam()
    {
        RaycastHit hit;
        Ray r = new Ray(transform.position + Vector3.up * 10f, Vector3.down);
        Physics.Raycast(r, out hit, Mathf.Infinity, 4096);
        if (hit.collider == null)
        {
            // With no ground below from 10 above, the body counts as under the surface and is
            // moved to 1 above the first hit straight up.
            r = new Ray(transform.position, Vector3.up);
            if (Physics.Raycast(r, out hit, Mathf.Infinity, 4096))
            {
                transform.position = hit.point + Vector3.up;
            }
        }
        if (hit.collider != null)
        {
            slamPoint = hit.point;
            // Keeps the closest distance seen so far. The first call whose hit is not nearer than
            // the last one triggers Slam, so each call relies on lastDistance from the call
            // before.
            if (hit.distance < lastDistance)
            {
                lastDistance = hit.distance;
            }
            else
            {
                Slam();
            }
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (pc.slam)
        {
            if (col.collider.CompareTag("terrain"))
            {
                slamPoint = col.contacts[0].point;
                Slam();
            }
        }
    }

    void Slam()
    {
        pc.EndSlam();
        // slamPoint must be set before this call; every caller assigns it first.
        transform.position = slamPoint.Value;
        slamObject.transform.position = slamPoint.Value;
        slamObject.transform.rotation = Quaternion.identity;
        slamObject.SetActive(true);
        PlayerController.instance.jetpackSpeed = 0;
        // Cleared so the next slam starts with no point and an infinite distance.
        slamPoint = null;
        lastDistance = Mathf.Infinity;
    }

    void OnCollisionStay(Collision col)
    {
        if (pc.slam)
        {
            if (col.collider.CompareTag("terrain"))
            {
                slamPoint = col.contacts[0].point;
                Slam();
            }
        }
    }
}
