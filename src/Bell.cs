/*
 * Rings numOfRings strikes every timeBetweenRings seconds, with strikes betweenRingTime apart.
 * After each sequence the count goes up by one and wraps from 12 back to 1, like a clock striking
 * the hours.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Bell : MonoBehaviour
{
    [SerializeField] private AudioClip clip;
    [SerializeField] private float betweenRingTime = 1;
    [SerializeField] private float timeBetweenRings = 60;
    [SerializeField] private int numOfRings;

    private AudioSource audioSource;
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(RingEveryAmountOfTime(timeBetweenRings));
    }

    private IEnumerator RingEveryAmountOfTime(float t)
    {
        while (true)
        {
            // The strikes run in their own coroutine, so the wait below starts at once and does
            // not wait for them to finish.
            StartCoroutine(RingBells(numOfRings));
            numOfRings++;
            // For example, after 12 strikes the count becomes 13, and that is reset to 1.
            if (numOfRings > 12)
            {
                numOfRings = 1;
            }
            yield return new WaitForSeconds(t);
        }
    }

    private IEnumerator RingBells(int rings)
    {
        for (int r = 0; r < rings; r++)
        {
            audioSource.PlayOneShot(clip);
            yield return new WaitForSeconds(betweenRingTime);
        }
    }
}
