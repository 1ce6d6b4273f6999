/*
 * When a layer 9 or layer 8 object enters the trigger, it turns this object by rotateDegrees,
 * rotationTimes times in a row. Each step waits waitTime, then eases from its start angle to its
 * target over rotationTime along rotateCurve. The rotating flag makes further triggers ignored
 * until the whole sequence ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RotateOnCollision : MonoBehaviour
{
    [SerializeField]
    private float rotateDegrees;
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private float rotationTime = 1f;
    [SerializeField]
    private int rotationTimes = 1;
    [SerializeField]
    private AnimationCurve rotateCurve;
    private Vector3 rotationTarget;
    public float lastStart;
    private IEnumerator rotateCoroutine;

    private bool rotating;
    private float timePassed;
    private Vector3 startRot;



    private void OnTriggerEnter2D(Collider2D collision)
    {
        var layer = collision.gameObject.layer;
        if (layer == 9 || layer == 8) //bullets and players
        {
            if (!rotating)
            {
                rotateCoroutine = Rotate();
                StartCoroutine(rotateCoroutine);
            }
        }
    }

    IEnumerator Rotate()
    {
        rotating = true;
        for (int t = 0; t < rotationTimes; t++)
        {
            // The target is taken from the current angle, so steps add up: 90 degrees twice from 0
            // gives 90 and then 180.
            rotationTarget = new Vector3(0, 0, transform.eulerAngles.z + rotateDegrees);
            startRot = transform.eulerAngles;
            yield return new WaitForSeconds(waitTime);
            timePassed = 0;
            while (timePassed < rotationTime)
            {
                // rotateCurve maps normalized time from 0 to 1 onto the interpolation fraction,
                // which shapes the easing.
                transform.eulerAngles = Vector3.Lerp(startRot, rotationTarget, rotateCurve.Evaluate(timePassed / rotationTime));
                timePassed += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
            // The loop stops before the fraction reaches exactly 1, so this line snaps the object
            // onto the target.
            transform.eulerAngles = rotationTarget;
            // Records the z angle as read back from eulerAngles after each step.
            lastStart = transform.eulerAngles.z;
        }
        rotating = false;
    }
}
