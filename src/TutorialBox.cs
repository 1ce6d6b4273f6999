/*
 * Shows a tutorial message the first time a collider on layer 8 enters its trigger, unless
 * GameStatus reports the tutorial completed. It hides every other tutorial box's canvas so only
 * this one shows. The message is typed into DisplayText one character at a time, with the
 * AudioSource clip played for each non-space character. A box marked tutorialFinale completes the
 * tutorial once typing ends, and the canvas closes ten seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class TutorialBox : MonoBehaviour
{
    [SerializeField]private TextMeshProUGUI DisplayText;
    [SerializeField]private string sentence;
    int index;
    private float typeSpeed = .02f;
    float tempTypeSpeed;
    [SerializeField] private GameObject TextCanvas;
    AudioSource audioSource;
    bool waiting;
    Launcher player;
    GameStatus status;
    /// <summary>
    /// Nothing resets this, so each box types its message at most once.
    /// </summary>
    bool triggered = false;
    [Space]
    [SerializeField] bool tutorialFinale;

    // Start is called before the first frame update
    void Start()
    {
        TextCanvas.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<Launcher>();
        status = FindObjectOfType<GameStatus>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8 && !triggered && !status.tutorialCompleted)
        {
            triggered = true;
            StartCoroutine(Type());
            TutorialBox[] boxes = FindObjectsOfType<TutorialBox>();
            foreach (TutorialBox box in boxes)
            {
                if(box != this)
                {
                    box.TextCanvas.SetActive(false);
                }
            }
        }
    }

    IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        // The delay is read on every letter from tempTypeSpeed, and SetTypeSpeed updates it too,
        // so a speed change applies to a message already being typed.
        tempTypeSpeed = typeSpeed;
        foreach (char letter in sentence.ToCharArray())
        {
            if (!char.IsWhiteSpace(letter))
            {
                // PlayOneShot is skipped when the AudioSource has no clip assigned.
                if (audioSource.clip)
                {
                    audioSource.PlayOneShot(audioSource.clip);
                }
            }
            // Letters are appended to whatever DisplayText already holds.
            DisplayText.text += letter;
            yield return new WaitForSeconds(tempTypeSpeed);
        }
        if (tutorialFinale)
        {
            status.CompleteTutorial();
        }
        yield return new WaitForSeconds(10);
        TextCanvas.SetActive(false);

    }

    public void SetTypeSpeed(float s)
    {
        typeSpeed = s;
        tempTypeSpeed = typeSpeed;
    }
}
