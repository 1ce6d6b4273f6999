/*
 * From Start onward, rotates this object in repeated steps. Each cycle waits waitTime, then eases
 * by rotateDegrees over rotationTime along rotateCurve. It then snaps onto the target, stores the
 * angle in lastStart and starts the next cycle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Rotator : MonoBehaviour
{
    [SerializeField]
    private float rotateDegrees;
    [SerializeField]
    private float waitTime;
    [SerializeField]
    private float rotationTime = 1f;
    [SerializeField]
    private AnimationCurve rotateCurve;
    private Vector3 rotationTarget;
    public float lastStart;
    private Rigidbody2D rb;
    private float timePassed;
    private Vector3 startRot;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        // The target comes from the current angle, so each cycle adds another rotateDegrees on top
        // of the last.
        rotationTarget = new Vector3(0,0, transform.eulerAngles.z + rotateDegrees);
        startRot = transform.eulerAngles;
        yield return new WaitForSeconds(waitTime);
        timePassed = 0;
        while (timePassed < rotationTime)
        {
            transform.eulerAngles = Vector3.Lerp(startRot, rotationTarget, rotateCurve.Evaluate(timePassed / rotationTime));
            timePassed += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // This snap covers the part of the turn the loop's last frame left short.
        transform.eulerAngles = rotationTarget;
        lastStart = transform.eulerAngles.z;
        // The loop continues by starting a new coroutine, so it runs for as long as this object is
        // enabled.
        StartCoroutine(Rotate());
    }
}
