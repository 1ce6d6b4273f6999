/*
 * Makes a Light pulse forever. After a random wait between minWaitTime and maxWaitTime, it raises
 * the intensity at pulseInSpeed per second until it reaches maxIntensity. It then lowers the
 * intensity at pulseOutSpeed per second down to minIntensity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Pulse : MonoBehaviour
{
    [SerializeField]
    private float minWaitTime = 1f;
    [SerializeField]
    private float maxWaitTime = 10f;
    [SerializeField]
    private float minIntensity = 1f;
    [SerializeField]
    private float maxIntensity = 3f;
    [SerializeField]
    private float pulseInSpeed = 1f;
    [SerializeField]
    private float pulseOutSpeed = .5f;

    [SerializeField]
    private Light light;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LightPulse());
    }

    IEnumerator LightPulse()
    {
        yield return new WaitForSeconds(Random.Range(minWaitTime, maxWaitTime));
        while (light.intensity < maxIntensity)
        {
            light.intensity += pulseInSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        while (light.intensity > minIntensity)
        {
            light.intensity -= pulseOutSpeed * Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        // Each cycle starts a new coroutine and this one then ends. With the default values, the
        // rise from 1 to 3 takes about 2 s and the fall takes about 4 s.
        StartCoroutine(LightPulse());
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
