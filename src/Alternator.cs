/*
 * Moves the object from startingPos to endingPos and back again without end, pausing waitTime at
 * each end. Each leg steps toward its target after every fixed update. If playAudioOnMove is set,
 * the AudioSource plays its own clip when a leg starts and plays stopClip once when the leg ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Alternator : MonoBehaviour
{
    [Header("Parameters")]
    [SerializeField] private Vector3 startingPos;
    [SerializeField] private Vector3 endingPos;
    [SerializeField] private float speed;
    [SerializeField] private float waitTime;

    [Header("Audio")]
    [SerializeField] private bool playAudioOnMove = false;
    [SerializeField] private AudioClip moveClip;
    [SerializeField] private AudioClip stopClip;
    private AudioSource aSource;

    private void Start()
    {
        transform.position = startingPos;
        StartCoroutine(Alternate());
        if(playAudioOnMove)
        {
            aSource = GetComponent<AudioSource>();
        }
    }

    private IEnumerator Alternate()
    {
        yield return new WaitForSeconds(waitTime);
        if (aSource) aSource.Play();
        // MoveTowards lands exactly on the target once the remaining distance is below the step,
        // so this loop ends.
        while (transform.position != endingPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, endingPos, Time.deltaTime * speed);
            yield return new WaitForFixedUpdate();
        }
        if (aSource) aSource.PlayOneShot(stopClip);
        yield return new WaitForSeconds(waitTime);
        if (aSource) aSource.Play();
        while (transform.position != startingPos)
        {
            transform.position = Vector3.MoveTowards(transform.position, startingPos, Time.deltaTime * speed);
            yield return new WaitForFixedUpdate();
        }
        if (aSource) aSource.PlayOneShot(stopClip);
        // Each full round trip starts a fresh coroutine for the next one, and the current
        // coroutine then ends.
        StartCoroutine(Alternate());
    }
}
