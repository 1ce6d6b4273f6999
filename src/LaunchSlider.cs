/*
 * Each frame this rotates the object from horizontal input, moves the Slider on this object back
 * and forth between its minimum and maximum, and checks Fire1. While Fire1's axis reads exactly 1,
 * it sets the scene's Launcher launching flag and resets the rotation and marker position. The
 * oscillating flag is only ever set true, so the sweep never stops.
 */
using UnityEngine;
using UnityEngine.UI;

public class LaunchSlider : MonoBehaviour
{
    [SerializeField] GameObject player;
    [SerializeField] GameObject maxSpot;
    [SerializeField] float rotateSpeed;

    float sliderSpeed = 1;
    bool oscillating = true;
    bool direction = true;

    /// <summary>
    /// Start overwrites this with 1, so the 0.5 default holds only until Start runs.
    /// </summary>
    public float maxHitValue = .5f;
    
    void Start()
    {
        transform.rotation = Quaternion.Euler(0,0,0);
        oscillating = true;
        maxHitValue = 1f;
        maxSpot.transform.localPosition = new Vector2(0, maxHitValue * 80);
    }

    void Update()
    {
        Rotate();
        Oscillate();
        Fire();
    }

    void Rotate()
    {
        transform.Rotate(0, 0, -Input.GetAxis("Horizontal") * rotateSpeed * Time.deltaTime);
    }

    void Fire()
    {
        //If the player pushes space while aiming, launch the player
        if (Input.GetAxis("Fire1") == 1f)
        {
            FindObjectOfType<Launcher>().launching = true;
            ChangeMaxSpot();
        }
    }

    void ChangeMaxSpot()
    {
        transform.rotation = Quaternion.Euler(0,0,0);
        maxHitValue = 1f;
        maxSpot.transform.localPosition = new Vector2(0, maxHitValue * 80);
    }

    void Oscillate()
    {
        Slider hitSlider = GetComponent<Slider>();

        if (oscillating)
        {
            // When the value reaches an end, direction flips and the second check runs in the same
            // frame. At sliderSpeed 1, a 0 to 1 slider takes about a second each way.
            if (direction)
            {
                if (hitSlider.value < hitSlider.maxValue)
                {
                    hitSlider.value += sliderSpeed * Time.deltaTime;
                }
                else
                {
                    direction = false;
                }
            }
            if (!direction)
            {
                if (hitSlider.value > hitSlider.minValue)
                {
                    hitSlider.value -= sliderSpeed * Time.deltaTime;
                }
                else
                {
                    direction = true;
                }
            }
        }
    }
}
