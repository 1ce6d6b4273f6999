/*
 * Drives an aim-and-power meter. While aiming, horizontal input rotates this object. The first
 * Fire1 press starts a coroutine that sweeps the scene's Slider from its minimum up to its maximum
 * and back down. Jump stops the sweep and zeroes the meter. It runs on a second press, or when the
 * sweep reaches the minimum while the Launcher's launching flag is still unset. The aiming and
 * startingLaunch flags are public, and StartAiming reopens aiming only when neither a sweep nor a
 * launch is in progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HitSlider : MonoBehaviour
{
    [SerializeField] GameObject player;
    Launcher playerLauncher;
    [SerializeField] GameObject maxSpot;
    [SerializeField] float rotateSpeed;
    [SerializeField] Vector2 aimConstraints;

    Slider hitSlider;
    float sliderSpeed = 2;
    bool direction = true;

    public float maxHitValue = 1f;
    public bool startingLaunch;
    public bool aiming = true;
    
    void Start()
    {
        playerLauncher = player.GetComponent<Launcher>();
        // Takes the first Slider found in the scene, so the meter follows whichever Slider that
        // turns out to be.
        hitSlider = FindObjectOfType<Slider>();
        hitSlider.value = 0;
        transform.rotation = Quaternion.Euler(0,0,0);
        // Puts the marker maxHitValue times 80 units above this object, so the default of 1 places
        // it at y = 80.
        maxSpot.transform.localPosition = new Vector2(0, maxHitValue * 80);
    }

    void Update()
    {
        Rotate();
        Fire();
    }

    void Rotate()
    {
        if (aiming)
        {
            // The axis is negated so that pressing right (axis +1) turns the object clockwise. For
            // example, rotateSpeed 90 at 60 fps turns it about 1.5 degrees per frame.
            transform.Rotate(0, 0, -Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime);
        }
    }

    void Fire()
    {
        //If the player pushes space while aiming, launch the player
        if (Input.GetButtonDown("Fire1"))
        {
            if (aiming)
            {
                StartCoroutine(Hit());
                aiming = false;
                startingLaunch = true;
            }
            else
            {
                Jump();
            }
        }
    }

    IEnumerator Hit()
    {
        Debug.Log("Starting Hit");
        // At sliderSpeed 2 on a 0 to 1 slider, the climb takes about half a second and the return
        // another half.
        while (hitSlider.value < hitSlider.maxValue)
        {
            hitSlider.value += sliderSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        while (hitSlider.value > hitSlider.minValue)
        {
            hitSlider.value -= sliderSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        // The coroutine ends the attempt itself only when the sweep runs out before a launch has
        // begun.
        if (!playerLauncher.launching)
        {
            Jump();
        }
    }


    //ALL Things with Buttons

    //Starting aiming
    public void StartAiming()
    {
        if (!aiming && !startingLaunch && !playerLauncher.launching)
        {
            Debug.Log("Starting aiming");
            aiming = true;
        }
    }

    public void Jump()
    {
        // Ends the sweep, so the meter stays at zero until the next aim.
        StopAllCoroutines();
        startingLaunch = false;
        aiming = false;
        hitSlider.value = 0;
    }

    void ChangeMaxSpot()
    {
        transform.rotation = Quaternion.Euler(0,0,0);
        maxHitValue = 1f;
        maxSpot.transform.localPosition = new Vector2(0, maxHitValue * 80);
    }
}
