/*
 * Plays a note clip chosen by name from six serialized clips and adds each played clip to a queue.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    private struct Note
    {
        public AudioClip noteClip;
        public float clipLength;

        public Note(AudioClip c, float l)
        {
            noteClip = c;
            clipLength = l;
        }
    }

    [SerializeField]
    private AudioClip[] notes = new AudioClip[6];
    private AudioSource audioSource;

    private Queue note_queue = new Queue();
    // Start is called before the first frame update
    void Start()
    {
        audioSource = GetComponent<AudioSource>();
    }

    public void playNote(string n, float l)
    {
        Debug.Log("Playing note");
        // This is the default: a name matching none of the cases below plays notes[0] with a
        // length of 0.
        var note = new Note(notes[0], 0f);
        // The names map to indices as follows: A→0, Bb→1, C#→2, C→3, D→4 and G→5.
        if(n == "A")
        {
            note = new Note(notes[0], l);
        }
        else if(n == "Bb")
        {
            note = new Note(notes[1], l);
        }
        else if(n == "C#")
        {
            note = new Note(notes[2], l);
        }
        else if(n ==  "C")
        {
            note = new Note(notes[3], l);
        }
        else if(n == "D")
        {
            note = new Note(notes[4], l);
        }
        else if(n == "G")
        {
            note = new Note(notes[5], l);
        }
        audioSource.PlayOneShot(note.noteClip);
        // Only the clip is queued; the length held in the Note is not stored here.
        note_queue.Enqueue(note.noteClip);
    }


}
