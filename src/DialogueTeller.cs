using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Dialogue that the player starts by interacting (InteractableObject): it types each sentence on
/// the jump button and gives control back at the end. It can be started again once an Untriggerer
/// has reset it.
/// </summary>
public class DialogueTeller : MonoBehaviour
{
    /// <summary>
    /// typeSpeed is the delay per character; SetTypeSpeed can change it at runtime.
    /// </summary>
    private float typeSpeed = 0.02f;
    public TextMeshProUGUI DisplayText;
    public string[] sentences;
    private int index;
    private float tempTypeSpeed;
    public GameObject TextCanvas;

    private AudioSource audioSource;
    private Launcher player;
    private IEnumerator typing;

    public bool triggered = false;

    // Start is called before the first frame update
    void Start()
    {
        TextCanvas.SetActive(false);
        audioSource = GetComponent<AudioSource>();
        player = FindObjectOfType<Launcher>();
    }

    public void StartInteraction()
    {
        triggered = true;
        player.LoseControl(true);
        player.SetDialogue(gameObject, "teller");
        tempTypeSpeed = typeSpeed;
        TypeSentence();
    }

    private void TypeSentence()
    {
        DisplayText.text = "";
        typing = Type();
        StartCoroutine(typing);
    }

    private IEnumerator Type()
    {
        TextCanvas.SetActive(true);
        foreach (char c in sentences[index].ToCharArray())
        {
            if (!char.IsWhiteSpace(c) && audioSource.clip)
            {
                audioSource.PlayOneShot(audioSource.clip);
            }
            DisplayText.text += c.ToString();
            yield return new WaitForSeconds(tempTypeSpeed);
        }
    }

    /// <summary>
    /// The next sentence types five times faster; after the last one the player gets control back.
    /// </summary>
    public void Continue()
    {
        // The sentence still typing stops, so only one sentence writes to the text.
        StopCoroutine(typing);
        if (index < sentences.Length - 1)
        {
            index++;
            tempTypeSpeed = typeSpeed / 5;
            TypeSentence();
        }
        else
        {
            DisplayText.text = "";
            TextCanvas.SetActive(false);
            index = 0;
            player.LoseControl(false);
        }
    }

    public void Untrigger()
    {
        triggered = false;
    }

    public void SetTypeSpeed(float s)
    {
        typeSpeed = s;
        tempTypeSpeed = typeSpeed;
    }
}
