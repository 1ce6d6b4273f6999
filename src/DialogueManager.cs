/*
 * Types sentences one character at a time, with the AudioSource clip as a blip per non-whitespace
 * character. Player control is taken during the dialogue. The first layer-8 entry starts it. Each
 * NextSentence call stops the current typing and starts the next sentence. After the last one, the
 * canvas hides and Post returns control and runs the follow-up chosen by the post string.
 * Carrier.SetInted also calls Post directly to apply the follow-up without any dialogue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueManager : MonoBehaviour
{
    /// <summary>
    /// 0.02 seconds per character is about fifty characters per second.
    /// </summary>
    private float typeSpeed = 0.02f;
    [SerializeField] private float waitTime = 2f;
    public TextMeshProUGUI DisplayText;
    public string[] sentences;
    /// <summary>
    /// index starts at 0 and is never reset, so the sentences play through once per object.
    /// </summary>
    private int index;
    private float tempTypeSpeed;
    private IEnumerator typing;
    public GameObject TextCanvas;

    private AudioSource audioSource;

    [SerializeField] private string post;
    [SerializeField] private GameObject[] postObject;
    private bool waiting = false;
    private Launcher player;

    private bool triggered = false;

    // Start is called before the first frame update
    void Start()
    {
        TextCanvas.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<Launcher>();
    }

    public void StartDialogue()
    {
        Debug.Log(gameObject.name + " is startinf dialogue");
        player.LoseControl(true);
        // Registers this object with the player, so the jump button advances this dialogue.
        player.SetDialogue(gameObject, "manager");
        tempTypeSpeed = typeSpeed;
        // The running coroutine is kept so NextSentence can stop it.
        typing = Type();
        StartCoroutine(typing);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8 && !triggered)
        {
            triggered = true;
            StartDialogue();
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
        TextCanvas.SetActive(true);
        // The text is not cleared here; NextSentence clears it before every sentence after the
        // first.
        foreach(char c in sentences[index].ToCharArray())
        {
            if(!char.IsWhiteSpace(c))
            {
                if (audioSource.clip)
                {
                    audioSource.PlayOneShot(audioSource.clip);
                }
            }
            DisplayText.text += c.ToString();
            yield return new WaitForSeconds(tempTypeSpeed);
        }
    }

    public void NextSentence()
    {
        // The sentence still typing stops, so only one sentence writes to the text.
        StopCoroutine(typing);
        // With three sentences, index goes from 0 to 1 to 2, and the next call at 2 hides the
        // canvas and runs Post.
        if(index < sentences.Length - 1)
        {
            index++;
            DisplayText.text = "";
            typing = Type();
            StartCoroutine(typing);
        }
        else
        {
            TextCanvas.SetActive(false);
            Post();
        }
    }

    public void Post()
    {
        player.LoseControl(false);
        // For "carrier0", postObject needs a Carrier at 0, a SwingingDoor at 1 and an Alternator
        // at 2. Enabling an Alternator that began disabled runs its Start, which begins its
        // movement.
        if (post == "carrier0")
        {
            postObject[0].GetComponent<Carrier>().finishTalking();
            postObject[1].GetComponent<SwingingDoor>().OpenDoor();
            postObject[2].GetComponent<Alternator>().enabled = true;
        }
        else if (post == "carrier1")
        {
            postObject[0].GetComponent<Carrier>().finishTalking();
        }
    }

    public void Continue()
    {
        // Continue types the next sentence at one fifth of the delay; for example, 0.02 becomes
        // 0.004 seconds per character. This lasts until StartDialogue or SetTypeSpeed resets
        // tempTypeSpeed.
        tempTypeSpeed = typeSpeed/5;
        NextSentence();
    }

    public void SetTypeSpeed(float s)
    {
        typeSpeed = s;
        tempTypeSpeed = typeSpeed;
    }
}
