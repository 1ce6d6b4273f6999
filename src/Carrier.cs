using UnityEngine;

/// <summary>
/// Character whose talked-to state is stored in GameStatus under the index cInt.
/// </summary>
public class Carrier : MonoBehaviour
{
    private GameStatus gameStatus;
    private Animator animator;

    [SerializeField] private GameObject body;
    [SerializeField] private int cInt;
    public bool cInted;

    private AudioSource audioSource;
    [SerializeField] private AudioClip enterClip;
    [SerializeField] private AudioClip exitClip;
    // Start is called before the first frame update
    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Called when dialogue ends: shows the body, plays the done animation and records this
    /// character as talked to.
    /// </summary>
    public void finishTalking(){
        body.SetActive(true);
        animator.SetBool("doneTalking", true);
        gameStatus.cInted(cInt);
    }

    public void EndDemo()
    {
        FindObjectOfType<SceneLoader>().TerminateDemo();
    }

    /// <summary>
    /// Reads the saved flag. A character already talked to is hidden and its dialogue's Post
    /// actions are replayed, so doors and platforms end up in the finished state.
    /// </summary>
    public void SetInted()
    {
        cInted = gameStatus.GetCInted(cInt);
        Debug.Log(gameObject.name + " has been interacted with: " + cInted);
        if(cInted)
        {
            gameObject.SetActive(false);
            // GetComponentInChildren searches the object itself as well, so the DialogueManager
            // can sit on this object or a child; true searches them although this object is now
            // inactive.
            gameObject.GetComponentInChildren<DialogueManager>(true).Post();
        }
        else
        {
            gameObject.SetActive(true);
        }
    }

    public void PlayEnterClip()
    {
        audioSource.PlayOneShot(enterClip);
    }

    public void PlayExitClip()
    {
        audioSource.PlayOneShot(exitClip);
    }
}
