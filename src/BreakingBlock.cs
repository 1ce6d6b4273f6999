/*
 * A block that crumbles when the player touches it or when TriggerBreak is called. It shows three
 * crack sprites in turn, then hides and turns its colliders off. After respawnTime it returns at
 * zero alpha and fades in. The breaking flag keeps a second break from starting until the fade has
 * finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BreakingBlock : MonoBehaviour
{
    private SpriteRenderer sr;
    private Collider2D[] colliders;

    [Header("Sprites")]
    [SerializeField] private Sprite[] phases = new Sprite[4];

    [Header("Parameters")]
    [SerializeField] private float breakSpeed = 1f;
    [SerializeField] private float respawnTime = 3f;
    private bool breaking = false;

    // Start is called before the first frame update
    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
        colliders = GetComponents<Collider2D>();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "player" && !breaking)
        {
            StartCoroutine(StartBreak());
        }
    }

    public void TriggerBreak()
    {
        if (!breaking)
        {
            StartCoroutine(StartBreak());
        }
    }

    private IEnumerator StartBreak()
    {
        breaking = true;
        // With breakSpeed 1, sprites 1, 2 and 3 appear at 1 s, 2 s and 3 s, and the block vanishes
        // at 4 s.
        for(int i = 1; i <= 3; i++)
        {
            yield return new WaitForSeconds(breakSpeed);
            sr.sprite = phases[i];
        }
        yield return new WaitForSeconds(breakSpeed);
        sr.enabled = false;
        foreach(Collider2D c in colliders)
        {
            c.enabled = false;
        }
        // The intact sprite and zero alpha are set while the block is hidden, so it reappears
        // transparent and can fade in.
        sr.sprite = phases[0];
        sr.color = new Color(1, 1, 1, 0);

        yield return new WaitForSeconds(respawnTime);
        sr.enabled = true;
        foreach (Collider2D c in colliders)
        {
            c.enabled = true;
        }

        while(sr.color.a < 1)
        {
            Color c = sr.color;
            // Alpha rises by 1 per second, so the fade-in takes about one second.
            c.a += 1 * Time.deltaTime;
            sr.color = c;
            yield return new WaitForEndOfFrame();
        }
        // The flag is cleared only after the fade, so contacts during respawn and fade-in start no
        // new break.
        breaking = false;
    }
}
