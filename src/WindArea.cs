/*
 * Pushes a player-tagged Rigidbody2D inside the trigger sideways with windForce. When alternator
 * is set, a coroutine loops forever. It raises windForce at windChangeSpeed per second to
 * maxWindForce and holds it for windStallTime. It then lowers it to minWindForce and holds again.
 * Meanwhile it turns the object about the y axis to follow the force.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WindArea : MonoBehaviour
{
    public float windForce;
    [SerializeField] private float maxWindForce = 5;
    [SerializeField] private float minWindForce = -5;
    [SerializeField] private float windChangeSpeed = 10;
    [SerializeField] private float windStallTime = 5;
    [SerializeField] private bool alternator;

    private void Start()
    {
        if (alternator)
        {
            StartCoroutine(AlternateWind());
        }
    }

    IEnumerator AlternateWind()
    {
        while (true)
        {
            float angle;
            transform.eulerAngles = new Vector3(0,180,0);
            while (windForce < maxWindForce)
            {
                windForce += windChangeSpeed * Time.deltaTime;
                // With maxWindForce 5, a force of 0 gives 90 degrees, 2.5 gives 135 and 5 gives
                // 180.
                angle = 90 * windForce / maxWindForce + 90; // Changes angle from -x to +x
                transform.eulerAngles = new Vector3(0, angle, 0);
                yield return new WaitForEndOfFrame();
            }
            // Clamps any overshoot from the last step, so 4.9 plus a step of 0.2 becomes exactly
            // 5.
            windForce = maxWindForce;
            yield return new WaitForSeconds(windStallTime);
            transform.eulerAngles = new Vector3(0, 0, 0);
            while (windForce > minWindForce)
            {
                windForce -= windChangeSpeed * Time.deltaTime;
                // With minWindForce -5, a force of 0 gives -90 degrees, -5 gives 0 and 5 gives
                // -180.
                angle = (90 * windForce / minWindForce) - 90; // Changes angle from -x to +x
                transform.eulerAngles = new Vector3(0, angle, 0);
                yield return new WaitForEndOfFrame();
            }
            windForce = minWindForce;
            yield return new WaitForSeconds(windStallTime);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if(collision.tag != "player")
        {
            return;
        }
        Rigidbody2D pBod = collision.GetComponent<Rigidbody2D>();
        // The force is scaled by deltaTime, so each call pushes by windForce times the frame time.
        pBod.AddForce(new Vector2(windForce, 0) * Time.deltaTime);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {

    }
}
