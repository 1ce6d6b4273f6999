using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

/// <summary>
/// Lamp that occasionally pulses its lights along a curve and flickers its sprite, lights and sound
/// at random intervals.
/// </summary>
public class Lamp : MonoBehaviour
{
    //Reference to the frames to be swapped in and out
    [SerializeField] Sprite[] lamps = new Sprite[2];

    //Range for how many seconds to wait before flickering again
    [SerializeField] float flickerWaitMin = 5f;
    [SerializeField] float flickerWaitMax = 10f;
    //Curve that affects how the brightness changes
    [SerializeField] AnimationCurve pulseCurve;

    //Reference to the lights to be dimmed down
    [SerializeField] Light2D[] lights = new Light2D[1];

    //How bright the lamp is at a given time
    float pulseValue = 1f;

    //Random value to determine 1) How many times it flickers  2) How long it stays dimmed between flickers
    float rand;

    //Bool used to turn off pulse when flickering
    bool flickering = false;

    SpriteRenderer sr;
    AudioSource audioSource;

    void Start()
    {
        // Both loops run for the object's lifetime and only share state through pulseValue and
        // flickering.
        StartCoroutine(Flicker());
        StartCoroutine(Pulse());
        foreach (Light2D l in lights)
        {
            l.intensity = 1f;
        }
        sr = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    IEnumerator Pulse()
    {
        // Each pass waits 10 to 29 whole seconds (int Range excludes the maximum) before playing
        // the curve once.
        while (true) //Only wanna stop this if ur destroying the object
        {
            //Restrain the time inside the curve
            float timePassed = 0;

            //Wait 10-30 secs between each pulse
            yield return new WaitForSeconds(Random.Range(10, 30));

            //Go through the animation curve using an evaluation top be set to pulseValue
            while (pulseCurve.length > 0 && timePassed < pulseCurve.keys[pulseCurve.length - 1].time)
            {
                // Samples the curve by elapsed time, up to the time of its last key.
                pulseValue = pulseCurve.Evaluate(timePassed);
                // While flickering, the flicker loop controls intensity, so the pulse only updates
                // pulseValue.
                if (!flickering)
                    foreach (Light2D l in lights)
                    {
                        l.intensity = pulseValue;
                    }

                timePassed += Time.deltaTime;
                
                yield return new WaitForEndOfFrame();
            }
        }
    }

    IEnumerator Flicker()
    {
        while (true)
        {
            // Float Range, so the wait can be anywhere from flickerWaitMin to flickerWaitMax
            // inclusive.
            yield return new WaitForSeconds(Random.Range(flickerWaitMin, flickerWaitMax));
            //flicker between 1 and 10 times (Adjust this if it seems weird!
            rand = Random.Range(1, 11);
            for (int i = 0; i < rand; i++)
            {
                flickering = true;
                //Randomly select a light to flicker
                int light = Random.Range(0, lights.Length);

                //Put the current light down for a flash
                lights[light].intensity = Random.Range(0, pulseValue);

                //Turn Lamp sprite
                audioSource.mute = true;
                sr.sprite = lamps[1];

                //Wait and then make it back to normal
                yield return new WaitForSeconds(.05f);
                // Each flicker is 0.05 s dimmed, restored to the current pulse value, then 0.05 s
                // normal.
                sr.sprite = lamps[0];
                lights[light].intensity = pulseValue;

                audioSource.mute = false;
                yield return new WaitForSeconds(.05f);
            }
            // Pulse regains control of intensity only after the whole flicker burst.
            flickering = false;
        }
    }
}
