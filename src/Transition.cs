/*
 * Plays the entry clip on the Animator when the scene starts. It also offers calls to play the
 * exit clip, report the exit clip's length in seconds so a caller can wait for it, and play a
 * clack sound at a given volume.
 */
using UnityEngine;

public class Transition : MonoBehaviour
{
    AudioSource audioSource;
    Animator anim;
    [SerializeField] private AnimationClip entryTansition;
    [SerializeField] private AnimationClip exitTransition;
    [SerializeField]private AudioClip clackClip;

    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
        anim = GetComponent<Animator>();
        // Animator.Play takes a state name, so each clip's name must match a state in the
        // controller.
        anim.Play(entryTansition.name);
    }

    public void PlayExitTransition()
    {
        anim.Play(exitTransition.name);
    }

    public float GetExitTransTime()
    {
        return exitTransition.length;
    }

    public void playClack(float vol)
    {
        audioSource.PlayOneShot(clackClip, vol);
    }
}
