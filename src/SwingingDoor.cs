/*
 * Turns the door around the hinge point each frame toward openAngle or closedAngle, chosen by the
 * public open flag that OpenDoor and CloseDoor set.
 */
using UnityEngine;

public class SwingingDoor : MonoBehaviour
{
    [SerializeField]private Transform hinge;
    [SerializeField]private float openSpeed;
    [SerializeField]private float closeSpeed;
    [SerializeField]private float openAngle;
    [SerializeField]private float closedAngle;
    public bool open;
    Rigidbody2D rigidBod;

    // Start is called before the first frame update
    void Start()
    {
        rigidBod = GetComponent<Rigidbody2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (open)
        {
            // Within one degree of the target the angle is snapped exactly. Otherwise RotateAround
            // turns the door by speed times deltaTime degrees, so the sign of each speed picks its
            // turning direction. eulerAngles.z is read back in the 0 to 360 range, so targets must
            // lie in that range for the window to be reached.
            if (transform.eulerAngles.z < openAngle + 1 && transform.eulerAngles.z > openAngle - 1)
            {
                if(transform.eulerAngles.z != openAngle)
                {
                    transform.eulerAngles = new Vector3(0, 0, openAngle);
                }
            }
            else
            {
                transform.RotateAround(hinge.position, Vector3.forward, openSpeed * Time.deltaTime);
            }
        }
        if (!open)
        {
            if (transform.eulerAngles.z < closedAngle + 1 && transform.eulerAngles.z > closedAngle - 1)
            {
                transform.eulerAngles = new Vector3(0, 0, closedAngle);
            }
            else
            {
                transform.RotateAround(hinge.position, Vector3.forward, closeSpeed * Time.deltaTime);
            }
        }
    }

    public void OpenDoor()
    {
        // OpenDoor changes and logs only when the door was closed, while CloseDoor sets and logs
        // on every call.
        if (!open)
        {
            open = true;
            Debug.Log("Opening " + name);
        }
    }

    public void CloseDoor()
    {
        open = false;
        Debug.Log("Close " + name);
    }
}
