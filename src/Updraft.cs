/*
 * On each physics step a player-tagged collider stays in the trigger, pushes its Rigidbody2D
 * upward by windForce scaled by deltaTime. It also logs any collider that leaves.
 */
using UnityEngine;

public class Updraft : MonoBehaviour
{
    [SerializeField] private float windForce;

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag != "player")
        {
            return;
        }
        Rigidbody2D pBod = collision.GetComponent<Rigidbody2D>();
        pBod.AddForce(new Vector2(0, windForce) * Time.deltaTime);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Debug.Log(collision.name + " left " + name);
    }
}
