/*
 * Moves a platform between the points in positions. Start converts them from the parent's local
 * space to world space and places the platform on positions[0]. CallTransport picks a target,
 * cancels any running move and starts Transport. Transport waits waitTime, then steps toward the
 * target once per fixed update at moveSpeed until it arrives. currentPos is -1 while moving and
 * the reached index afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Transporter : MonoBehaviour
{
    [SerializeField]private Vector3[] positions = new Vector3[2];
    [SerializeField] private float moveSpeed = 10f;
    [SerializeField] private float waitTime = 1f;
    IEnumerator transportCallCoroutine;
    [Header("Serialized for debugging")]
    [SerializeField] private int targetPos = -1;
    [SerializeField] private int currentPos = 0;
    [SerializeField] bool transporting = false;

    private void Start()
    {
        for (int i = 0; i < positions.Length; i++)
        {
            // Positions are converted through transform.parent, so the object needs a parent.
            // After this loop they hold world coordinates.
            positions[i] = transform.parent.TransformPoint(positions[i]);
        }

        // The platform starts at positions[0], which is also its first target.
        transform.position = positions[currentPos];
        // Setting targetPos here makes an early call to position 0 do nothing.
        targetPos = currentPos;
    }

    public void CallTransport(int pos)
    {
        // A call for the current target is ignored, including while the platform is already
        // travelling there.
        if(targetPos != pos)
        {
            if(pos != -1)
            {
                targetPos = pos;
            }
            else
            {
                // For -1 the loop takes the first index that differs from targetPos. With two
                // positions, target 0 gives 1 and target 1 gives 0.
                bool targetSet = false;
                for(int i = 0; i < positions.Length; i++)
                {
                    if (!targetSet)
                    {
                        Debug.Log("i = " + i);
                        if (targetPos != i)
                        {
                            Debug.Log(targetPos + " != " + i);
                            targetPos = i;
                            targetSet = true;
                            Debug.Log("Setting targetPos to " + targetPos);
                        }
                        else
                        {
                            Debug.Log(targetPos + " == " + i);
                        }
                    }
                }
            }

            // The running coroutine is stopped so two moves never steer the platform at once. The
            // new move starts again with the full waitTime delay.
            if(transporting)
            {
                StopCoroutine(transportCallCoroutine);
                transporting = false;
            }

            transportCallCoroutine = Transport(targetPos);
            StartCoroutine(transportCallCoroutine);
        }
    }

    private IEnumerator Transport(int p)
    {
        transporting = true;
        yield return new WaitForSeconds(waitTime);
        currentPos = -1;
        Debug.Log("Starting transport");
        // MoveTowards returns the target itself once it is within one step, so this loop ends on
        // arrival.
        while(transform.position != positions[p])
        {
            transform.position = Vector3.MoveTowards(transform.position, positions[p], moveSpeed * Time.deltaTime);
            yield return new WaitForFixedUpdate();
        }
        currentPos = p;
        transporting = false;
    }
}
