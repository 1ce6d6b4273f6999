/*
 * Plays its configured note and length through the scene's MusicManager when an object on layer 8
 * enters its trigger.
 */
using UnityEngine;

public class NoteTrigger : MonoBehaviour
{
    [SerializeField]
    private string note = "A";
    private MusicManager music;

    [SerializeField]
    private float noteLength;
    // Start is called before the first frame update
    void Start()
    {
        // Finds the first MusicManager in the scene once; playNote then depends on that object
        // existing.
        music = FindObjectOfType<MusicManager>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.gameObject.layer == 8) //player layer
        {
            music.playNote(note, noteLength);
        }
    }
}
