/*
 * When a collider tagged "player" enters, saves the game through GameStatus and starts the
 * DarknessFilter fade-in as a coroutine on this object.
 */
using UnityEngine;

public class TerminationStarter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player")
        {
            FindObjectOfType<GameStatus>().Save();
            StartCoroutine(FindObjectOfType<DarknessFilter>().FadeIn());
        }
    }
}
