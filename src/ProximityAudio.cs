/*
 * Sets the volume of every AudioSource on this object from the Launcher's distance to the nearest
 * point of this collider, shaped by audioCurve and scaled by maxVolume.
 */
using UnityEngine;

public class ProximityAudio : MonoBehaviour
{
    [SerializeField]
    private float distance;
    [SerializeField]
    private float maxVolume;
    [SerializeField]
    private AnimationCurve audioCurve;
    private Launcher launcher;
    private Collider2D collider;
    private AudioSource[] audioSources;
    // Start is called before the first frame update
    void Start()
    {
        audioSources = GetComponents<AudioSource>();
        launcher = FindObjectOfType<Launcher>();
        collider = GetComponent<Collider2D>();
    }


    // Update is called once per frame
    void Update()
    {
        var d = Vector2.Distance(launcher.transform.position, collider.ClosestPoint(launcher.transform.position));

        foreach(AudioSource aS in audioSources)
        {
            // (distance − d) / distance is 1 at the collider and 0 at distance units away. For
            // example, with distance 10 and d 5, the curve is sampled at 0.5. Beyond that range
            // the input goes negative.
            aS.volume = audioCurve.Evaluate((-d + distance) / distance) * maxVolume;
        }
    }
}
