using System.Collections;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>
/// Progress and stats of the level: carriers talked to, story progress, the tutorial, jumps, falls
/// and where the player last launched from. Loads the save at start, and relays the settings and
/// the control scheme to the scripts that use them.
/// </summary>
public class GameStatus : MonoBehaviour
{
    /// <summary>
    /// One flag per carrier, indexed by Carrier.cInt; the level posts "carrier0" and "carrier1".
    /// </summary>
    public bool[] cInts = new bool[2];
    public int progress;
    public bool tutorialCompleted;
    public int jumps;
    public int falls;
    public float[] playerPos = new float[3];
    public float playerRot;

    [SerializeField] private AudioMixer mixer;

    void Start()
    {
        GameData data = SaveSystem.LoadData(this);
        if (data != null)
        {
            cInts = data.cInts;
            progress = data.progress;
            tutorialCompleted = data.tutorialCompleted;
            jumps = data.jumps;
            falls = data.falls;
            playerPos = data.playerPos;
            playerRot = data.playerRot;
            FindObjectOfType<Launcher>().SetPlayerPos(playerPos, playerRot);
            StartCoroutine(SetCarriers());
        }
    }

    private IEnumerator SetCarriers()
    {
        // One frame later every Start has run, so the carriers' dialogue can replay its Post.
        yield return null;
        foreach (Carrier carrier in FindObjectsOfType<Carrier>())
        {
            carrier.SetInted();
        }
    }

    public void SetPlayerPos(Transform player)
    {
        playerPos = new float[] { player.position.x, player.position.y, player.position.z };
        playerRot = player.eulerAngles.z;
    }

    public void AddJump()
    {
        jumps++;
    }

    public void AddFall()
    {
        falls++;
    }

    public void cInted(int c)
    {
        cInts[c] = true;
    }

    public bool GetCInted(int c)
    {
        return cInts[c];
    }

    public void SetProgress(int p)
    {
        progress = p;
    }

    public void CompleteTutorial()
    {
        tutorialCompleted = true;
    }

    public bool GetTutorialCompleted()
    {
        return tutorialCompleted;
    }

    public void Save()
    {
        SaveSystem.SaveData(this);
        Debug.Log("Game Saved");
    }

    /// <summary>
    /// 0 shows keyboard hints, 1 gamepad hints.
    /// </summary>
    public void SetHintType(int t)
    {
        foreach (Hint hint in FindObjectsOfType<Hint>())
        {
            hint.SetHintImages(t);
        }
    }

    /// <summary>
    /// The slider's 0..1 level in decibels on the mixer's "volume".
    /// </summary>
    public void SetMixerLevel(float level)
    {
        mixer.SetFloat("volume", Mathf.Log10(level) * 20);
    }

    public void SetTextSpeed(float s)
    {
        foreach (DialogueManager manager in FindObjectsOfType<DialogueManager>())
        {
            manager.SetTypeSpeed(s);
        }
        foreach (TutorialBox box in FindObjectsOfType<TutorialBox>())
        {
            box.SetTypeSpeed(s);
        }
        foreach (DialogueTeller teller in FindObjectsOfType<DialogueTeller>())
        {
            teller.SetTypeSpeed(s);
        }
    }
}
