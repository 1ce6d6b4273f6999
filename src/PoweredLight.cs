/*
 * Shows a lamp as lit or unlit. Powering it sets the Light2D intensity to the given value and
 * shows lamps[0]. Unpowering it sets the intensity to zero and shows lamps[1].
 */
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;

public class PoweredLight : MonoBehaviour
{
    [SerializeField]
    private Sprite[] lamps = new Sprite[2];
    [SerializeField]
    private Light2D lampLight;
    private float rand;
    private bool flickering;
    private SpriteRenderer sr;
    private AudioSource audioSource;
    private float pulseValue = 1;

    // Start is called before the first frame update
    void Start()
    {
        if (!lampLight)
        {
            // When no Light2D is assigned, the first one found on this object or its children is
            // used.
            lampLight = GetComponentInChildren<Light2D>();

        }
        
        sr = GetComponent<SpriteRenderer>();
        audioSource = GetComponent<AudioSource>();
    }

    public void PowerLight(bool p, float i)
    {
        if(p)
        {
            lampLight.intensity = i;
            sr.sprite = lamps[0];
        }
        else
        {
            lampLight.intensity = 0f;
            // Fetches the SpriteRenderer again here because LightPowerer.Start unpowers every
            // lamp, and that can run before this object's Start has set sr.
            sr = GetComponent<SpriteRenderer>();
            sr.sprite = lamps[1];
        }
    }
    

}
