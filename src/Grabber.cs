using UnityEngine;

/// <summary>
/// One of the player's hands: knows the wall it touches, holds the joints that pin it there, and
/// steps while the body walks. Launcher decides when it grabs and lets go.
/// </summary>
public class Grabber : MonoBehaviour
{
    public bool grabbing;
    public bool collidingWithWall;
    public Rigidbody2D collidingWallRB;

    [Header("Hand Refs")]
    public HingeJoint2D grabJoint;
    public FixedJoint2D grabFixedJoint;
    public Rigidbody2D rb;
    public GameObject hand;
    public Collider2D collider;

    [Header("Walking")]
    [SerializeField] private float stride = 0.2f;
    [SerializeField] private float stepSpeed = 10f;
    private bool walking;
    private float walkDirection;
    private float stepTime;
    private Vector3 restPosition;

    void Start()
    {
        restPosition = hand.transform.localPosition;
    }

    void Update()
    {
        if (walking)
        {
            // Swings forward in the walking direction and back, about the rest position.
            stepTime += Time.deltaTime;
            hand.transform.localPosition = restPosition + new Vector3(walkDirection * stride * Mathf.Sin(stepTime * stepSpeed), 0, 0);
        }
    }

    // Layers 10 and 11 are the walls, the same layers Launcher's casts use.
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.layer == 10 || collision.gameObject.layer == 11)
        {
            collidingWithWall = true;
            collidingWallRB = collision.rigidbody;
        }
    }

    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.rigidbody == collidingWallRB)
        {
            collidingWithWall = false;
            collidingWallRB = null;
        }
    }

    public void Walk(bool right)
    {
        walking = true;
        walkDirection = right ? 1 : -1;
    }

    public void StopWalking()
    {
        if (walking)
        {
            walking = false;
            stepTime = 0;
            hand.transform.localPosition = restPosition;
        }
    }

    public void Jump()
    {
        StopWalking();
    }
}
