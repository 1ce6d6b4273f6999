/*
 * Plays the enter or exit animation when an object on layer 8 comes into or leaves this trigger.
 * The animator's playerNear bool records the current state, so a cross-fade happens only when that
 * state actually changes.
 */
using UnityEngine;

public class Popper : MonoBehaviour
{
    [SerializeField]
    private Animator animator;
    [SerializeField]
    private string enterAnimName;
    [SerializeField]
    private string exitAnimName;

    private AudioSource audioSource;
    [SerializeField]
    private AudioClip enterClip;
    [SerializeField]
    private AudioClip exitClip;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        animator.SetBool("playerNear", false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8)
        {
            Debug.Log("Player entered");
            // Checking before setting means a second layer-8 entry while playerNear is already
            // true does not restart the enter animation.
            if(!animator.GetBool("playerNear"))
            {
                animator.CrossFade(enterAnimName, .25f);
            }
            animator.SetBool("playerNear", true);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.layer == 8)
        {
            Debug.Log("Player left");
            // The same guard stops a repeated exit from replaying the exit animation once
            // playerNear is false.
            if (animator.GetBool("playerNear"))
            {
                animator.CrossFade(exitAnimName, .25f);
            }
            animator.SetBool("playerNear", false);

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
