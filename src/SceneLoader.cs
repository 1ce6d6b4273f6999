/*
 * Loads named scenes, and can first play the scene Transition's exit animation and wait for its
 * length. Each public Load method starts LoadLevel with a fixed scene name. TerminateDemo loads
 * its scene at once, and QuitGame closes the application.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneLoader : MonoBehaviour
{
    [SerializeField]
    private Animator transitionAnimation;
    private bool hasTransition;
    [SerializeField]
    private float transitionTime = 1;

    private void Start()
    {
        // hasTransition depends only on whether an Animator is assigned here, not on whether a
        // Transition exists.
        if (transitionAnimation)
        {
            hasTransition = true;
        } else
        {
            hasTransition = false;
        }
    }
    public void TerminateDemo()
    {
        SceneManager.LoadScene("Carrier");
    }

    public void LoadGame()
    {
        StartCoroutine(LoadLevel("Game 0"));
    }

    public void LoadWimpyMode()
    {
        StartCoroutine(LoadLevel("Game (Easy)"));
    }

    public void LoadStory()
    {
        StartCoroutine(LoadLevel("Opening Story"));
    }

    public void LoadSelect()
    {
        StartCoroutine(LoadLevel("Game Select"));
    }

    public void QuitGame()
    {
        Application.Quit();
    }

    IEnumerator LoadLevel(string levelName)
    {
        var transition = FindObjectOfType<Transition>();
        if(hasTransition)
            { transition.PlayExitTransition(); }

        // Waits the exit time whenever any Transition is found, even if none was played. It waits
        // 0 when no Transition is found, so the scene then loads at once.
        yield return new WaitForSeconds(transition ? transition.GetExitTransTime() : 0);
        SceneManager.LoadScene(levelName);
    }
}
