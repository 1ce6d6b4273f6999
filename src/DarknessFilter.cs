/*
 * Starts the sprite opaque white and fades its alpha out at 0.25 per second, about four seconds.
 * FadeIn raises it at 0.1 per second, about ten seconds, then calls SceneLoader.TerminateDemo. The
 * fading flag makes either fade wait until the other has finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarknessFilter : MonoBehaviour
{
    private SpriteRenderer sr;
    private bool fading = false;
    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        sr.color = new Color(1, 1, 1, 1);
        StartCoroutine(FadeOut());
    }

    private IEnumerator FadeOut()
    {
        while (fading)
            yield return new WaitForEndOfFrame();
        fading = true;

        while (sr.color.a > 0)
        {
            // The last step can push alpha slightly below zero, which ends the loop.
            sr.color = new Color(1, 1, 1, sr.color.a - (0.25f * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }
        fading = false;
    }

    /// <summary>
    /// Being an IEnumerator, FadeIn does nothing unless a caller runs it with StartCoroutine.
    /// </summary>
    public IEnumerator FadeIn()
    {
        while (fading)
            yield return new WaitForEndOfFrame();
        fading = true;

        while (sr.color.a < 1)
        {
            sr.color = new Color(1, 1, 1, sr.color.a + (0.1f * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }
        FindObjectOfType<SceneLoader>().TerminateDemo();
        fading = false;
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
