/*
 * Reports its progress value to GameStatus the first time an object tagged "player" enters, and
 * ignores every later entry.
 */
using UnityEngine;

public class ProgressTrigger : MonoBehaviour
{
    [SerializeField]
    private int progress;
    private GameStatus gameStatus;
    private bool triggered = false;

    void Start()
    {
        gameStatus = FindObjectOfType<GameStatus>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "player" && !triggered)
        {
            gameStatus.SetProgress(progress);
            triggered = true;
        }
    }
}
