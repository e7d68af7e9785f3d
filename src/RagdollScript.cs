using UnityEngine;

public class RagdollScript : MonoBehaviour
{
    private void SetKinematic(bool newValue)
    {
        Rigidbody[] bodies = GetComponentsInChildren<Rigidbody>();
        foreach (Rigidbody rb in bodies)
        {
            rb.isKinematic = newValue;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Kinematic bodies follow the animation until released, so the ragdoll stays posed at
        // start.
        SetKinematic(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Space))
        {
            SetKinematic(false);
            // The Animator is turned off so it stops writing bone transforms once physics drives
            // them.
            GetComponent<Animator>().enabled = false;
        }
    }
}
