/*
 * Waits one second after start, then tints the assigned text toward black over two seconds,
 * following time scale and leaving alpha unchanged.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class InstantFadeOut : MonoBehaviour
{
    [SerializeField] TextMeshProUGUI FadeText;

    void Start()
    {
        StartCoroutine(FadeOut());
    }

    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(1f);
        FadeText.CrossFadeColor(Color.black, 2f, false, false);
    }
}
