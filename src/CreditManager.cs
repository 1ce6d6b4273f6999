/*
 * Types each credit name one character at a time into its own text field, playing that name's clip
 * first. After the last name's pause it calls SceneLoader.LoadSelect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class CreditManager : MonoBehaviour
{
    [SerializeField] private string[] names;
    [SerializeField] private AudioClip[] TWClips;
    [SerializeField] private float[] typeSpeed;
    [SerializeField] private float[] waitTime;
    [SerializeField] private TextMeshProUGUI[] displayText;
    private AudioSource audioSource;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(TypeCredits());
    }

    private IEnumerator TypeCredits()
    {
        // The arrays are read in parallel by index n, so each needs at least as many entries as
        // names.
        for(int n = 0; n < names.Length; n++)
        {
            audioSource.PlayOneShot(TWClips[n]);
            foreach(char c in names[n].ToCharArray())
            {
                // Characters are appended, so any text already in the field stays in front of the
                // name.
                displayText[n].text += c.ToString();
                yield return new WaitForSeconds(typeSpeed[n]);
            }
            yield return new WaitForSeconds(waitTime[n]);
        }
        FindObjectOfType<SceneLoader>().LoadSelect();
    }
}
