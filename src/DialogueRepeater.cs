/*
 * When a layer-8 collider enters, picks one random sentence and types it after one second. Update
 * watches for the text to match the full sentence, then AutoContinue waits waitTime, clears and
 * hides the text, and re-arms the trigger.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueRepeater : MonoBehaviour
{
    [SerializeField] private float typeSpeed = 0.02f;
    [SerializeField] private float waitTime = 2f;
    public TextMeshProUGUI DisplayText;
    public string[] sentences;
    private int index;
    public GameObject TextCanvas;

    [SerializeField] private string post;
    [SerializeField] private GameObject[] postObject;
    private bool waiting = false;

    /// <summary>
    /// Serialized, so starting it as true keeps the trigger from firing until NextSentence clears
    /// it.
    /// </summary>
    [SerializeField] private bool triggered = false;

    // Start is called before the first frame update
    void Start()
    {
        TextCanvas.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8 && !triggered)
        {
            StartDialogue();
            triggered = true;
        }
    }

    public void StartDialogue()
    {
        // The integer Random.Range excludes its maximum, so index falls between 0 and Length minus
        // 1.
        index = Random.Range(0, sentences.Length);
        StartCoroutine(Type());
    }

    // Update is called once per frame
    void Update()
    {
        // Matching the full sentence is how the end of typing is detected, so the text must start
        // empty because Type appends to it. The waiting flag stops a second AutoContinue from
        // starting.
        if (DisplayText.text == sentences[index] && !waiting)
        {
            StartCoroutine(AutoContinue());
        }
    }

    private IEnumerator AutoContinue()
    {
        waiting = true;
        yield return new WaitForSeconds(waitTime);
        NextSentence();
        waiting = false;
    }

    private IEnumerator Type()
    {
        yield return new WaitForSeconds(1f);
        TextCanvas.SetActive(true);
        foreach (char c in sentences[index].ToCharArray())
        {
            DisplayText.text += c.ToString();
            yield return new WaitForSeconds(typeSpeed);
        }
    }

    public void NextSentence()
    {
        DisplayText.text = "";
        TextCanvas.SetActive(false);
        // Clearing the flag lets the next entry show another random sentence.
        triggered = false;
    }
}
