/*
 * Plays an opening story as a series of captioned frames. Start hides the canvas, turns the frame
 * black at once, selects keyboard hints and runs StartDialogue, which fades in the first sprite
 * and starts Type. Type writes sentences[index] one character every typeSpeed seconds, with a
 * click for each non-space character. It then waits, fades to black and calls NextSentence, which
 * advances to the next sentence or, after the last one, runs EndStoryDialogue. That ending asks a
 * SceneLoader to load the select scene and fades the text out, and Skip or the OnSkip input
 * callback jump straight to it.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StoryDialogueManager : MonoBehaviour
{
    [SerializeField] public TextMeshProUGUI DisplayText;
    [SerializeField] public string[] sentences;
    [SerializeField] private Image frame;
    [SerializeField] private Sprite[] frames;
    /// <summary>
    /// Indexes both sentences and frames, so frames needs at least one sprite for each sentence
    /// shown.
    /// </summary>
    private int index;
    [SerializeField]private float typeSpeed = 0.02f;
    [SerializeField]private float waitTime = 1f;
    public GameObject TextCanvas;
    PlayerInput playerInput;
    string currentControlScheme;
    AudioSource audioSource;
    [SerializeField]private AudioClip typeClip;

    int hintType;

    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        playerInput = GetComponent<PlayerInput>();
        TextCanvas.SetActive(false);
        // A duration of 0 makes the frame black immediately, so the first sprite fades in from
        // black.
        frame.CrossFadeColor(Color.black, 0f, false, false);
        SetHintType(0);
        StartCoroutine(StartDialogue());
    }

    public IEnumerator StartDialogue()
    {
        TextCanvas.SetActive(true);
        frame.sprite = frames[index];
        frame.CrossFadeColor(Color.white, 1f, false, false);
        yield return new WaitForSeconds(1f);
        StartCoroutine(Type());
    }

    public void Skip()
    {
        StartCoroutine(EndStoryDialogue());
    }

    public void OnSkip(InputAction.CallbackContext value)
    {
        // Only the started phase is handled, so one press runs the ending once rather than again
        // on the performed or canceled phases.
        if (value.started)
        {
            StartCoroutine(EndStoryDialogue());
        }
    }

    IEnumerator StartNextScentence()
    {
        yield return new WaitForSeconds(waitTime);
        NextSentence();
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        frame.sprite = frames[index];
        frame.CrossFadeColor(Color.white, 1f, false, false);
        foreach (char letter in sentences[index].ToCharArray())
        {
            DisplayText.text += letter;
            if (!char.IsWhiteSpace(letter))
            {
                audioSource.PlayOneShot(typeClip);
            }
            
            yield return new WaitForSeconds(typeSpeed);
        }
        yield return new WaitForSeconds(waitTime);
        frame.CrossFadeColor(Color.black, 1f, false, false);
        yield return new WaitForSeconds(1f);
        NextSentence();
    }

    public void NextSentence()
    {
        if(index < sentences.Length - 1)
        {
            index++;
            // Clearing is required because Type appends letters to whatever the text already
            // holds.
            DisplayText.text = "";
            StartCoroutine(Type());
        }
        else
        {
            StartCoroutine(EndStoryDialogue());
            
        }
    }

    IEnumerator EndStoryDialogue()
    {
        FindObjectOfType<SceneLoader>().LoadSelect();
        DisplayText.CrossFadeColor(Color.black, 2f, false, false);
        yield return new WaitForSeconds(2f);
        TextCanvas.SetActive(false);
    }

    public void OnControlsChanged()
    {
        Debug.Log("Controls changed");
        // Comparing with the cached scheme means repeated notifications for the same scheme don't
        // rescan every Hint.
        if (playerInput.currentControlScheme != currentControlScheme)
        {
            currentControlScheme = playerInput.currentControlScheme;
            // Any scheme other than "Gamepad" falls through to hint type 0.
            if (currentControlScheme == "Gamepad")
            {
                Debug.Log("Using gamepad");
                SetHintType(1);
                return;
            }
            Debug.Log("Using Keyboard");
            SetHintType(0);
        }
    }

    void SetHintType(int t)
    {
        hintType = t;
        Hint[] hints = FindObjectsOfType<Hint>();
        foreach (Hint hint in hints)
        {
            hint.SetHintImages(hintType);
        }
        Debug.Log("Hint Types Set");
    }

}
