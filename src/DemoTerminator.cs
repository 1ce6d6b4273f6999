/*
 * Reads the save to check whether every entry of cInts is true, shows the good or the bad sprite
 * to match, and deletes the save. It then fades the background from black to white, then fades the
 * sprites in, then fades them all back to black and quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DemoTerminator : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    [SerializeField] private float fadeInSpeed;
    [SerializeField] private float fadeOutSpeed;

    [SerializeField] private SpriteRenderer goodSprite;
    [SerializeField] private SpriteRenderer badSprite;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Color.black has full alpha, so each fade changes only the RGB channels.
        spriteRenderer.color = Color.black;
        goodSprite.color = Color.black;
        badSprite.color = Color.black;

        // The data is read before DeleteData runs below, so the result reflects the save as it
        // stood.
        GameData data = SaveSystem.LoadData(FindObjectOfType<GameStatus>());
        bool finished = true;
        // An empty cInts array leaves finished true, so the good sprite shows.
        foreach(bool b in data.cInts)
        {
            if (!b) 
            {
                finished = false;
            }
        }
        if (finished)
        {
            goodSprite.enabled = true;
            badSprite.enabled = false;
        }
        else
        {
            goodSprite.enabled = false;
            badSprite.enabled = true;
        }

        SaveSystem.DeleteData();
        Debug.Log("Deleting data");

        StartCoroutine(Terminator());
    }

    private IEnumerator Terminator()
    {
        yield return new WaitForSeconds(1);
        // RGB rises by fadeInSpeed per second; for example, a fadeInSpeed of 0.5 takes about two
        // seconds. Color(r, g, b) sets alpha to 1.
        while (spriteRenderer.color.r < 1)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r + (fadeInSpeed * Time.deltaTime), spriteRenderer.color.g + (fadeInSpeed * Time.deltaTime), spriteRenderer.color.b + (fadeInSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        // Both sprites start black and change by the same amount, so they reach white together.
        // The hidden one is faded too.
        while(goodSprite.color.r < 1 && badSprite.color.r < 1)
        {
            goodSprite.color = new Color(goodSprite.color.r + (fadeInSpeed * Time.deltaTime), goodSprite.color.g + (fadeInSpeed * Time.deltaTime), goodSprite.color.b + (fadeInSpeed * Time.deltaTime));
            badSprite.color = new Color(badSprite.color.r + (fadeInSpeed * Time.deltaTime), badSprite.color.g + (fadeInSpeed * Time.deltaTime), badSprite.color.b + (fadeInSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        // The loop ends when the background red channel reaches zero at fadeOutSpeed, while the
        // sprites dim at fadeInSpeed.
        while (spriteRenderer.color.r > 0)
        {
            spriteRenderer.color = new Color(spriteRenderer.color.r - (fadeOutSpeed * Time.deltaTime), spriteRenderer.color.g - (fadeOutSpeed * Time.deltaTime), spriteRenderer.color.b - (fadeOutSpeed * Time.deltaTime));
            
            goodSprite.color = new Color(goodSprite.color.r - (fadeInSpeed * Time.deltaTime), goodSprite.color.g - (fadeInSpeed * Time.deltaTime), goodSprite.color.b - (fadeInSpeed * Time.deltaTime));
            badSprite.color = new Color(badSprite.color.r - (fadeInSpeed * Time.deltaTime), badSprite.color.g - (fadeInSpeed * Time.deltaTime), badSprite.color.b - (fadeInSpeed * Time.deltaTime));
            yield return new WaitForEndOfFrame();
        }

        yield return new WaitForSeconds(1);
        // Quit has no effect in the editor, so the log line still runs there.
        Application.Quit();
        Debug.Log("Application was quit");
    }
}
