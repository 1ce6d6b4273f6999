/*
 * When a layer-8 collider enters, picks one set of sentences from the game's progress minus
 * initialProgress, clamped into range. After timeBeforeStart it types each sentence, waiting
 * waitTime between them. It then hides the canvas and re-arms the trigger, so a later entry
 * replays whichever set matches the progress at that time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class DialogueProgresser : MonoBehaviour
{
    [SerializeField] private float typeSpeed = 0.02f;
    [SerializeField] private float waitTime = 2f;
    [SerializeField] private float timeBeforeStart = 1f;

    [Space]
    public TextMeshProUGUI DisplayText;
    /// <summary>
    /// The nested ProgressStates class is marked Serializable so each set of sentences can be
    /// edited in the inspector.
    /// </summary>
    [SerializeField] private ProgressStates[] states = new ProgressStates[1];
    private int stateIndex = 0;
    private int sentenceIndex = 0;

    [SerializeField] private int initialProgress;

    public GameObject TextCanvas;

    private AudioSource audioSource;

    private GameStatus gameStatus;

    [System.Serializable]
    public class ProgressStates
    {
        [SerializeField] public string[] sentences = new string[1];
    }

    private bool waiting = false;
    private bool triggered = false;

    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        audioSource = GetComponent<AudioSource>();
        TextCanvas.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8 && !triggered)
        {
            StartDialogue();
            // Setting the flag after StartDialogue still arms it in time, because Type begins with
            // a wait.
            triggered = true;
        }
    }

    public void StartDialogue()
    {
        Debug.Log("Dialog started");
        // With progress 5 and initialProgress 3, states[2] is picked. With only two states it
        // clamps to 1, and progress 2 gives -1, which becomes 0 with a warning.
        stateIndex = gameStatus.progress - initialProgress;
        if(stateIndex < 0)
        {
            Debug.LogWarning("Dialogue progresser has improperly set initial progress");
            stateIndex = 0;
        }
        if(stateIndex >= states.Length)
        {
            stateIndex = states.Length - 1;
        }

        StartCoroutine(Type());
    }

    private IEnumerator Type()
    {
        yield return new WaitForSeconds(timeBeforeStart);
        TextCanvas.SetActive(true);
        for (int i = 0; i < states[stateIndex].sentences.Length; i++)
        {
            // Each sentence replaces the previous one rather than adding to it.
            DisplayText.text = "";
            foreach (char c in states[stateIndex].sentences[i].ToCharArray())
            {
                if (!char.IsWhiteSpace(c))
                    audioSource.PlayOneShot(audioSource.clip);
                DisplayText.text += c.ToString();
                yield return new WaitForSeconds(typeSpeed);
            }
            yield return new WaitForSeconds(waitTime);
        }

        DisplayText.text = "";
        TextCanvas.SetActive(false);
        // Re-arms the trigger only after the whole set has been shown.
        triggered = false;
    }
}
