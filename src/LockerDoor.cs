/*
 * Locks a physics door by giving its Rigidbody2D a huge mass, so that pushes barely move it.
 * Unlocking sets a tiny mass so the door swings freely. The door starts locked.
 */
using UnityEngine;

public class LockerDoor : MonoBehaviour
{
    [SerializeField]
    private float closedAngle;
    private Rigidbody2D rb;
    private Transform originalTransform;

    public bool locked = true;
    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        setLock(true);
    }

    public void setLock(bool l)
    {
        locked = l;
        if (!locked)
        {
            rb.mass = .1f;
        }
        else
        {
            rb.mass = 9999f;
        }
    }
}
