/*
 * Switches a group of PoweredLight lamps on and off, with a switch sprite and sound. Turning on
 * swaps the sprite and plays a switch clip, then a buzz clip half a second later. At the same time
 * it ramps every lamp's intensity up from zero to the configured intensity. Turning off swaps the
 * sprite back, fades both audio sources out and drops every lamp to zero at once. The coroutine
 * handles are kept in fields, and turningOnLights and fadingAudio record whether one is running,
 * so a later call can stop a ramp or fade still in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LightPowerer : MonoBehaviour
{
    [SerializeField]
    private Sprite[] switches = new Sprite[2];
    [SerializeField]
    private float intensity;
    [SerializeField]
    private List<PoweredLight> lights;

    [SerializeField]
    private AudioClip switchClip;
    [SerializeField]
    private AudioClip buzzClip;
    [SerializeField]
    private AudioSource aS;
    [SerializeField]
    private AudioSource aSLooped;

    [Space]
    [SerializeField]
    private bool triggersShermy;
    [SerializeField]
    private Sherman shermy;

    private SpriteRenderer sr;
    private IEnumerator lightCoroutine;
    private IEnumerator audioCoroutine;
    private IEnumerator fadeAudioCoroutine;

    private bool turningOnLights;
    private bool fadingAudio;
    private bool lightsOn;

    // Start is called before the first frame update
    void Start()
    {
        // The serialized aS is replaced here by the AudioSource on this same object.
        aS = GetComponent<AudioSource>();
        sr = GetComponent<SpriteRenderer>();
        sr.sprite = switches[0];
        foreach (PoweredLight light in lights)
        {
            // Every lamp starts dark and shows its unlit sprite.
            light.PowerLight(false, 0f);
        }
        // These calls only create the iterators; nothing runs until TurnOnLights builds fresh ones
        // and starts them.
        audioCoroutine = StartAudio();
        lightCoroutine = PowerLights();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
    }


    public void TurnOnLights(bool t)
    {
        // A true call made while lightsOn is already set does not take this branch; it falls
        // through to the else branch and turns the lights off.
        if (t && !lightsOn)
        {
            if (triggersShermy)
            {
                shermy.Scurry();
            }
            audioCoroutine = StartAudio();
            lightCoroutine = PowerLights();
            // A fade still running would keep lowering the volume and pitch that StartAudio is
            // about to reset to 1.
            if (fadingAudio) { StopCoroutine(fadeAudioCoroutine); }
            StartCoroutine(audioCoroutine);
            sr.sprite = switches[1];
            StartCoroutine(lightCoroutine);
            lightsOn = true;
        }
        else
        {
            sr.sprite = switches[0];
            if (fadingAudio) { StopCoroutine(fadeAudioCoroutine); }
            fadeAudioCoroutine = FadeAudio();
            StartCoroutine(fadeAudioCoroutine);
            // An unfinished ramp would otherwise raise the intensity again after the lamps are cut
            // below.
            if (turningOnLights) { StopCoroutine(lightCoroutine); }
            foreach (PoweredLight light in lights)
            {
                light.PowerLight(false, 0f);
            }
            lightsOn = false;
        }

    }

    IEnumerator PowerLights()
    {
        turningOnLights = true;
        float time = 0;
        float powerSpeed = 1f;

        // powerSpeed is 1, so time tracks elapsed seconds. With an intensity of 2, the ramp lasts
        // about 2 s. The last frame's step can push the final value slightly past intensity.
        while (time < intensity)
        {
            time += powerSpeed * Time.deltaTime;
            foreach (PoweredLight light in lights)
            {
                light.PowerLight(true, time);
            }
            yield return new WaitForEndOfFrame();
        }
        turningOnLights = false;
    }

    IEnumerator StartAudio()
    {
        Debug.Log("Starting light system");
        aS.Stop();
        aSLooped.Stop();
        aS.volume = 1;
        aS.pitch = 1;
        aSLooped.volume = 1;
        aSLooped.pitch = 1;
        aS.PlayOneShot(switchClip);
        Debug.Log("Playing switch clip");
        yield return new WaitForSeconds(.5f);
        aSLooped.PlayOneShot(buzzClip);
        Debug.Log("Playing buzz clip");
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        TurnOnLights(false);
    }

    IEnumerator FadeAudio()
    {
        fadingAudio = true;
        float fadeSpeed = 1f;
        // Only aS's volume ends the loop; both sources lose 1 volume per second and 0.5 pitch per
        // second. Starting from volume 1, the fade takes about 1 s and leaves the pitch near 0.5.
        while(aS.volume > 0)
        {
            aS.volume -= fadeSpeed * Time.deltaTime;
            aS.pitch -= fadeSpeed / 2 * Time.deltaTime;
            aSLooped.volume -= fadeSpeed * Time.deltaTime;
            aSLooped.pitch -= fadeSpeed / 2 * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        aS.Stop();
        aSLooped.Stop();
        fadingAudio = false;
    }

}
